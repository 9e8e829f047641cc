/// <summary>
/// Pool state of an enemy: InPool, active, sleep while disabled, dead after death.
/// </summary>
public enum EnemyState
{
    InPool,
    active,
    sleep,
    dead
}
