/// <summary>
/// Something the player side can damage: bullets, rockets and nets call OnAttacked, melee calls
/// OnAttackedByKnife; playerItem is the attacker's.
/// </summary>
public interface IAttackable
{
    void OnAttacked(float attack, PlayerItem playerItem);
    void OnAttackedByKnife(float attack, PlayerItem playerItem);
}
