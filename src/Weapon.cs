using UniRx;

/// <summary>
/// One owned weapon: its config and its level (num), which the weapon bar shows.
/// </summary>
public class Weapon
{
    public WeaponCfg cfg;
    public IntReactiveProperty num = new IntReactiveProperty();

    public Weapon(WeaponCfg cfg, int num)
    {
        this.cfg = cfg;
        this.num.Value = num;
    }
}
