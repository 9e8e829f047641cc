using UniRx;

/// <summary>
/// An owned item and its count, which the UI follows.
/// </summary>
public class ItemCfgAndNum
{
    public ItemCfg cfg;
    public IntReactiveProperty num = new IntReactiveProperty();

    public ItemCfgAndNum(ItemCfg cfg, int num)
    {
        this.cfg = cfg;
        this.num.Value = num;
    }
}
