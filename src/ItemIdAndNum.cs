using System;

/// <summary>
/// Saved pair of an ItemCfg id and its count (or weapon level).
/// </summary>
[Serializable]
public class ItemIdAndNum
{
    public int id;
    public int num;

    public ItemIdAndNum()
    {
    }

    public ItemIdAndNum(int id, int num)
    {
        this.id = id;
        this.num = num;
    }
}
