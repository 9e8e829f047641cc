/// <summary>
/// Pickup of gold and oil, pooled by GoldCfg and OilCfg; it behaves as any ItemOnMap.
/// </summary>
public class GoldOnMap : ItemOnMap
{
}
