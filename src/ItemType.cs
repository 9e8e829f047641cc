/// <summary>
/// Category of an ItemCfg, read when a save is restored: weapons go to the WeaponManager, items to
/// PlayerItem, pets are eaten again.
/// </summary>
public enum ItemType
{
    Item,
    Weapon,
    Pet,
}
