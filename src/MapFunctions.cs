using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers on int[,] cell maps: 0 grass, 1 sand, 2 taken (no ground, nothing else placed there).
/// </summary>
public static class MapFunctions
{
    public static void RenderMapBrush(int[,] map, IMapBrush brush)
    {
        brush.PaintMap(map);
    }

    /// <summary>
    /// A DungeonRoom map uses the same cell values, so it is painted the same way.
    /// </summary>
    public static void RenderMapTile(int[,] map, IMapBrush brush)
    {
        RenderMapBrush(map, brush);
    }

    /// <summary>
    /// Marks every cell within radius of center as taken; cells outside the map are skipped.
    /// </summary>
    public static void DrawCircle(int[,] map, Vector2Int center, int radius)
    {
        int width = map.GetLength(0);
        int height = map.GetLength(1);
        for (int x = center.x - radius; x <= center.x + radius; x++)
        {
            for (int y = center.y - radius; y <= center.y + radius; y++)
            {
                int dx = x - center.x;
                int dy = y - center.y;
                if (dx * dx + dy * dy <= radius * radius && IsInMapRange(x, y, width, height))
                {
                    map[x, y] = 2;
                }
            }
        }
    }

    /// <summary>
    /// Cells from p1 to p2, both included, in order along the line (Bresenham).
    /// </summary>
    public static List<Vector3Int> GetPointsOnLine(Vector3Int p1, Vector3Int p2)
    {
        var points = new List<Vector3Int>();
        int x = p1.x;
        int y = p1.y;
        int dx = Math.Abs(p2.x - p1.x);
        int dy = -Math.Abs(p2.y - p1.y);
        int sx = p1.x < p2.x ? 1 : -1;
        int sy = p1.y < p2.y ? 1 : -1;
        int err = dx + dy;
        while (true)
        {
            points.Add(new Vector3Int(x, y, 0));
            if (x == p2.x && y == p2.y) break;
            int e2 = 2 * err;
            if (e2 >= dy)
            {
                err += dy;
                x += sx;
            }

            if (e2 <= dx)
            {
                err += dx;
                y += sy;
            }
        }

        return points;
    }

    public static bool IsInMapRange(int x, int y, int width, int height)
    {
        return x >= 0 && x < width && y >= 0 && y < height;
    }
}
