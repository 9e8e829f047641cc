using UnityEngine;

/// <summary>
/// Paints a generated cell map onto a map's tilemaps and spawns on the painted cells. Not an
/// IPutable: LevelGenerator.PutOn already calls PutOn, and MapManager would call it again.
/// </summary>
public abstract class IMapBrush : MonoBehaviour
{
    public abstract void ClearAllTiles();

    public abstract void PaintMap(int[,] map);

    public abstract void PutOn(MapManager mapManager);
}
