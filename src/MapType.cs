/// <summary>
/// Kind of a map; door configs choose the cover map by it.
/// </summary>
public enum MapType
{
    FireBase,
    Outside,
    OnRoad,
    Lift
}
