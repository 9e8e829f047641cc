/// <summary>
/// Something under a map that acts once the map has become the current one.
/// </summary>
public interface IAfterEnter
{
    void AfterEnter(MapManager map);
}
