/// <summary>
/// Something the enemy side can damage (the player): enemy bullets, knives and boss attacks call
/// OnHit with damage already scaled by the round ratio.
/// </summary>
public interface IHitable
{
    void OnHit(float damage);
}
