using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How a LevelGenerator builds its cell map (0 grass, 1 sand, 2 taken). The same seed gives the
/// same cells.
/// </summary>
[CreateAssetMenu(fileName = "MapSettings", menuName = "Data/MapSettings", order = 0)]
public class MapSettings : ScriptableObject
{
    public Algorithm algorithm;
    public bool randomSeed;
    public float seed;

    const float SandFillRatio = 0.45f;
    const int SmoothPasses = 4;

    const int MaxRooms = 8;
    const int RoomAttempts = 40;
    const int RoomMinSize = 5;
    const int RoomMaxSize = 10;

    /// <summary>
    /// Centre cell of the first room of the last DungeonRoom map; PutOn puts the born point there.
    /// </summary>
    Vector3Int? dungeonStart;

    /// <summary>
    /// Random sand fill, then smoothing passes of a cellular automaton: a cell turns sand with
    /// more than 4 sand neighbours, grass with fewer than 4, and stays as it is with exactly 4.
    /// </summary>
    public int[,] GenerateMap(int width, int height, float seed)
    {
        var rand = new System.Random(seed.GetHashCode());
        var map = new int[width, height];
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                map[x, y] = rand.NextDouble() < SandFillRatio ? 1 : 0;
            }
        }

        for (int pass = 0; pass < SmoothPasses; pass++)
        {
            var next = new int[width, height];
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    int sand = SandNeighbours(map, x, y, width, height);
                    next[x, y] = sand > 4 ? 1 : sand < 4 ? 0 : map[x, y];
                }
            }

            map = next;
        }

        return map;
    }

    /// <summary>
    /// Cells outside the map count as grass.
    /// </summary>
    int SandNeighbours(int[,] map, int x, int y, int width, int height)
    {
        int count = 0;
        for (int i = x - 1; i <= x + 1; i++)
        {
            for (int j = y - 1; j <= y + 1; j++)
            {
                if ((i != x || j != y) && MapFunctions.IsInMapRange(i, j, width, height) && map[i, j] == 1)
                {
                    count++;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Rooms of grass joined in order by L-shaped sand corridors; every other cell is taken (2),
    /// so it gets no ground. The size is the width and height of the parent's LevelGenerator.
    /// </summary>
    public int[,] GenerateMapTile(Transform parent, float seed)
    {
        var generator = parent.GetComponent<LevelGenerator>();
        int width = generator.width;
        int height = generator.height;
        var rand = new System.Random(seed.GetHashCode());
        var map = new int[width, height];
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                map[x, y] = 2;
            }
        }

        var centres = new List<Vector3Int>();
        for (int attempt = 0; attempt < RoomAttempts && centres.Count < MaxRooms; attempt++)
        {
            int w = rand.Next(RoomMinSize, RoomMaxSize + 1);
            int h = rand.Next(RoomMinSize, RoomMaxSize + 1);
            // A room keeps one cell from the map's edge; the brush leaves the last row and column
            // unpainted.
            if (w + 3 > width || h + 3 > height) continue;
            int rx = rand.Next(1, width - w - 1);
            int ry = rand.Next(1, height - h - 1);
            if (!IsFree(map, rx - 1, ry - 1, w + 2, h + 2)) continue;
            Fill(map, rx, ry, w, h, 0);
            centres.Add(new Vector3Int(rx + w / 2, ry + h / 2, 0));
        }

        for (int i = 1; i < centres.Count; i++)
        {
            var a = centres[i - 1];
            var b = centres[i];
            Corridor(map, a.x, b.x, a.y, true);
            Corridor(map, a.y, b.y, b.x, false);
        }

        dungeonStart = centres.Count > 0 ? centres[0] : (Vector3Int?)null;
        return map;
    }

    bool IsFree(int[,] map, int x, int y, int w, int h)
    {
        for (int i = x; i < x + w; i++)
        {
            for (int j = y; j < y + h; j++)
            {
                if (map[i, j] != 2) return false;
            }
        }

        return true;
    }

    void Fill(int[,] map, int x, int y, int w, int h, int value)
    {
        for (int i = x; i < x + w; i++)
        {
            for (int j = y; j < y + h; j++)
            {
                map[i, j] = value;
            }
        }
    }

    /// <summary>
    /// Sand along a row (horizontal) or a column from one coordinate to the other; room cells stay
    /// grass.
    /// </summary>
    void Corridor(int[,] map, int from, int to, int fixedCoord, bool horizontal)
    {
        int step = from <= to ? 1 : -1;
        for (int c = from; c != to + step; c += step)
        {
            int x = horizontal ? c : fixedCoord;
            int y = horizontal ? fixedCoord : c;
            if (map[x, y] == 2) map[x, y] = 1;
        }
    }

    /// <summary>
    /// After a DungeonRoom map is painted, the born point goes to the centre of its first room, so
    /// the player starts on ground. Maps of the other algorithm keep the brush's born point.
    /// </summary>
    public void PutOn(MapManager map)
    {
        if (algorithm != Algorithm.DungeonRoom || dungeonStart == null) return;
        var grid = map.GetComponent<Grid>();
        var cell = dungeonStart.Value;
        map.bornPt.position = grid.LocalToWorld(grid.CellToLocalInterpolated(new Vector3(cell.x + .5f, cell.y + .5f, 0)));
    }
}
