/// <summary>
/// Something under a map that places its content on it; MapManager calls PutOn once per map.
/// </summary>
public interface IPutable
{
    void PutOn(MapManager map);
}
