/*
 * Paints an outdoor cell grid onto tilemaps, where value 0 becomes grass, 1 becomes sand and the
 * border gets an edge ring. It then places the start and exit in two different corners, houses
 * with broken square walls in random inner sectors, and trees and blocks where Perlin noise falls
 * below a ratio. Placements and walls write into the same int grid: walls mark 2, and each prefab
 * has DrawCircle run around it, so the order of placement decides which items claim space first.
 * PaintMap also fills a list of spawn points, and PutOn later draws boxes, enemies and objects
 * from it without reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

public class OutSideBrush : IMapBrush
{
    public Tilemap grass;
    public Tilemap sand;
    public Tilemap uponGrass;
    public Tilemap wall;
    public TileBase grassTile;
    public TileBase sandTile;
    public TileBase littleTile;
    public TileBase littleTileOnGrass;
    public TileBase edgeTile;
    /// <summary>
    /// Chance per sand or grass cell of adding a decoration tile.
    /// </summary>
    public float sandlittleRatio = 0.01f;
    public float grasslittleRatio = 0.01f;
    public MapManager mapManager;
    public Transform staticTrans;

    [Header("House and wall")] public int houseCircleRadius = 6;
    public int houseCicleUp = 4;
    public TileBase wallTile;
    public int wallr = 8;
    public int wallUp = 2;

    public int houseCount = 2;

    public GameObject startPrefab;
    public GameObject exitPrefab;

    public GameObject[] housePrefabs;

    /// <summary>
    /// Scales cell coordinates into Perlin noise; smaller values stretch the noise so trees form
    /// wider patches.
    /// </summary>
    [Header("Tree")] [Range(0.0001f, 1f)] public float treeModifier = 0.1f;
    [Range(0f, 1f)] public float treeRatio = 0.1f;
    public int treeExcludeRadius = 2;
    public GameObject[] treePrefabs;

    [Header("Block")] [Range(0.0001f, 1f)] public float blockModifer = 0.1f;
    [Range(0f, 1f)] public float blockRatio = 0.1f;
    public int blockExcludeRadius = 3;
    public GameObject[] blockPrefabs;

    [Header("Spawns")] public SpawnEnemyCfgList spawnOptions;
    public SpawnBoxCfgList spawnBoxOptions;
    public SpawnObjCfgList spawnObjOptions;

    public bool test;

    /// <summary>
    /// Reseeded from Time.time in every PaintMap; drives decorations, house sectors and spawn point
    /// picks.
    /// </summary>
    private System.Random randS;


    public override void PaintMap(int[,] map)
    {
        // These are the last index in each dimension, so loops running below them stop one short
        // of it.
        int width = map.GetUpperBound(0);
        int height = map.GetUpperBound(1);
        randS = new System.Random(Time.time.GetHashCode());
        // With test set, placement runs first, so cells it changes to 2 get neither grass nor
        // sand; otherwise ground is painted under everything.
        if (test) PutOnMap(map);

        for (int j = height - 1; j >= 0; j--)
        {
            for (int i = 0; i < width; i++)
            {
                temp.x = i;
                temp.y = j;

                if (map[i, j] == 0) PaintGrass(temp);
                else if (map[i, j] == 1) PaintSand(temp);
                // Border cells get an edge tile in addition to their ground.
                if (i == 0 || j == 0 || i == width - 1 || j == height - 1) PaintEdge(temp, width, height);
            }
        }

        if (!test) PutOnMap(map);


        // Spawn candidates form a lattice every 3 rows and 4 columns, skipping a cell if it or the
        // one below is 2. For example, height and width 20 give rows 16, 13, 10, 7, 4 and columns
        // 3, 7, 11, 15.
        spawnedObjectLocations.Clear();
        for (int j = height - 4; j >= 3; j -= 3)
        {
            for (int i = 3; i < width - 4; i += 4)
            {
                if (map[i, j] >= 2 || map[i, j - 1] >= 2) continue;
                spawnedObjectLocations.Add(new Vector2Int(i, j));
            }
        }
    }

    /// <summary>
    /// Scratch position reused per cell; Vector3Int is a struct, so each Paint call gets its own
    /// copy.
    /// </summary>
    Vector3Int temp = Vector3Int.zero;
    List<Vector2Int> spawnedObjectLocations = new List<Vector2Int>();

    private void PaintGrass(Vector3Int pos)
    {
        if (grass != null) grass.SetTile(pos, grassTile);
        if (uponGrass != null && littleTileOnGrass != null)
        {
            if ((float)randS.NextDouble() < grasslittleRatio) uponGrass.SetTile(pos, littleTileOnGrass);
        }
    }

    private void PaintSand(Vector3Int position)
    {
        if (sand != null) sand.SetTile(position, sandTile);
        if (littleTile != null)
        {
            if ((float)randS.NextDouble() < sandlittleRatio) grass.SetTile(position, littleTile);
        }
    }

    /// <summary>
    /// Besides the border cell itself, it adds the cell just outside on each border side and the
    /// diagonal cell outside each corner, closing a ring around the map.
    /// </summary>
    private void PaintEdge(Vector3Int position, int maxX, int maxY)
    {
        if (wall == null) return;
        wall.SetTile(position, edgeTile);
        if (position.x == 0)
        {
            wall.SetTile(position + Vector3Int.left, edgeTile);
        }

        if (position.y == 0)
        {
            wall.SetTile(position + Vector3Int.down, edgeTile);
        }

        if (position.y == maxY - 1)
        {
            wall.SetTile(position + Vector3Int.up, edgeTile);
        }

        if (position.x == maxX - 1)
        {
            wall.SetTile(position + Vector3Int.right, edgeTile);
        }

        if (position.x == 0 && position.y == 0)
        {
            wall.SetTile(position + Vector3Int.left + Vector3Int.down, edgeTile);
        }

        if (position.x == 0 && position.y == maxY - 1)
        {
            wall.SetTile(position + Vector3Int.left + Vector3Int.up, edgeTile);
        }

        if (position.x == maxX - 1 && position.y == 0)
        {
            wall.SetTile(position + Vector3Int.right + Vector3Int.down, edgeTile);
        }

        if (position.x == maxX - 1 && position.y == maxY - 1)
        {
            wall.SetTile(position + Vector3Int.right + Vector3Int.up, edgeTile);
        }
    }

    public override void ClearAllTiles()
    {
        if (uponGrass != null) uponGrass.ClearAllTiles();
        grass.ClearAllTiles();
        sand.ClearAllTiles();
        wall.ClearAllTiles();
    }

    /// <summary>
    /// Start and exit go first so their circles are drawn before houses, trees and blocks, which
    /// only use cells still 0 or 1.
    /// </summary>
    private void PutOnMap(int[,] map)
    {
        int width = map.GetUpperBound(0);
        int height = map.GetUpperBound(1);
        var grid = mapManager.GetComponent<Grid>();

        SetStartEnd(map, grid, width, height);

        SetHouses(map, grid, width, height);

        SetTrees(map, grid, width, height);

        SetBlock(map, grid, width, height);
    }

    /// <summary>
    /// Picks two distinct corners: the start takes 0 to 3, and the exit takes one of the other
    /// three by index. For example, startRand 2 leaves {0,1,3}, and randCorner 1 gives exit 1.
    /// </summary>
    private void SetStartEnd(int[,] map, Grid grid, int width, int height)
    {
        int range = 4;
        int startRand = UnityEngine.Random.Range(0, range);

        var cornerRand = Enumerable.Range(0, range).Where(i => i != startRand);
        int randCorner = UnityEngine.Random.Range(0, range - 1);
        int exitRand = cornerRand.ElementAt(randCorner);

        Vector3Int startPosInt = GetCornerPosInt(width, height, startRand);
        // The start prefab sits one cell above its corner, while bornPt is set to the corner
        // cell's center.
        PutPrefabOnMap(map, grid, startPrefab, startPosInt + Vector3Int.up, PrefabType.house);
        mapManager.bornPt.position = MapPos(grid, startPosInt);

        var exitPos = GetCornerPosInt(width, height, exitRand);
        PutPrefabOnMap(map, grid, exitPrefab, exitPos, PrefabType.house);
    }

    /// <summary>
    /// Draws a keep-out circle sized by type into the map, then instantiates the prefab under
    /// staticTrans. A house circle is centered houseCicleUp cells above the prefab.
    /// </summary>
    private void PutPrefabOnMap(int[,] map, Grid grid, GameObject prefab, Vector3Int posInt, PrefabType type)
    {
        Vector3 pos = MapPos(grid, posInt);
        if (type == PrefabType.house)
        {
            MapFunctions.DrawCircle(map, new Vector2Int(posInt.x, posInt.y + houseCicleUp), houseCircleRadius);
        }
        else if (type == PrefabType.tree)
        {
            MapFunctions.DrawCircle(map, new Vector2Int(posInt.x, posInt.y), treeExcludeRadius);
        }
        else if (type == PrefabType.block)
        {
            MapFunctions.DrawCircle(map, new Vector2Int(posInt.x, posInt.y), blockExcludeRadius);
        }

        Instantiate(prefab, pos, Quaternion.identity, staticTrans);
    }

    private void SetHouses(int[,] map, Grid grid, int width, int height)
    {
        var gridList = GetRandomHousePos(houseCount);

        // With gridL 4, the map splits into 4x4 sectors; width 40 gives widthUnit 10.
        int widthUnit = width / gridL;
        int heightUnit = height / gridL;

        var housePosList = gridList.Select(p => GridIntToV3Int(p, widthUnit, heightUnit)).ToList();

        for (int i = 0; i < housePosList.Count; i++)
        {
            PutPrefabOnMap(map, grid, housePrefabs[UnityEngine.Random.Range(0, housePrefabs.Length)], housePosList[i],
                PrefabType.house);
        }

        // All walls are drawn before any are erased, so each erase also clears sides of
        // neighboring squares that cross into it.
        if (wallTile != null)
        {
            for (int i = 0; i < housePosList.Count; i++)
            {
                DrawWalls(map, housePosList[i] + (Vector3Int.up * wallUp));
            }

            for (int i = 0; i < housePosList.Count; i++)
            {
                EraseWall((housePosList[i] + (Vector3Int.up * wallUp)), wallr, map);
            }
        }
    }

    /// <summary>
    /// Draws the left, right, bottom and top sides of a square with half-side wallr.
    /// </summary>
    private void DrawWalls(int[,] map, Vector3Int posInt)
    {
        DrawLineWall(posInt + new Vector3Int(-wallr, wallr, 0), posInt + new Vector3Int(-wallr, -wallr, 0), map);
        DrawLineWall(posInt + new Vector3Int(wallr, wallr, 0), posInt + new Vector3Int(wallr, -wallr, 0), map);
        DrawLineWall(posInt + new Vector3Int(-wallr, -wallr, 0), posInt + new Vector3Int(wallr, -wallr, 0), map);
        DrawLineWall(posInt + new Vector3Int(-wallr, wallr, 0), posInt + new Vector3Int(wallr, wallr, 0), map);
    }

    /// <summary>
    /// Removes wall tiles strictly inside the square where the map holds 2; the map cells keep the
    /// value 2.
    /// </summary>
    private void EraseWall(Vector3Int posInt, int wallr, int[,] map)
    {
        for (int i = -wallr + 1; i < wallr; i++)
        {
            for (int j = -wallr + 1; j < wallr; j++)
            {
                var pos = posInt + (Vector3Int.right * i) + (Vector3Int.up * j);
                if (CanErase(map, pos))
                {
                    wall.SetTile(pos, null);
                }
            }
        }
    }

    /// <summary>
    /// Both checks keep to cells off the border ring; drawing only takes cells below 2, so walls
    /// never overwrite earlier claims.
    /// </summary>
    private bool CanErase(int[,] map, Vector3Int pos)
    {
        int width = map.GetUpperBound(0);
        int height = map.GetUpperBound(1);
        return pos.x >= 1 && pos.x < width - 1 && pos.y >= 1 && pos.y < height - 1 && map[pos.x, pos.y] == 2;
    }

    private bool CanDraw(int[,] map, Vector3Int pos)
    {
        int width = map.GetUpperBound(0);
        int height = map.GetUpperBound(1);
        return pos.x >= 1 && pos.x < width - 1 && pos.y >= 1 && pos.y < height - 1 && map[pos.x, pos.y] < 2;
    }

    /// <summary>
    /// Leaves one gap per side. With wallr 8 and randomPiece 3, unit is 5, range picks segment 0 to
    /// 2, and start begins at 0 or 1. For example, start 1 and range 1 skip the points where the
    /// counter is 5 to 9, which are points 4 to 8 of the line.
    /// </summary>
    private void DrawLineWall(Vector3Int startPos, Vector3Int endPos, int[,] map)
    {
        if (startPos == endPos)
        {
            DrawOneWall(map, startPos);
            return;
        }

        var posList = MapFunctions.GetPointsOnLine(startPos, endPos);

        int range = UnityEngine.Random.Range(0, randomPiece);
        int unit = 2 * wallr / randomPiece;

        int start = UnityEngine.Random.Range(0, unit / 2);

        foreach (var pos in posList)
        {
            if ((start / unit) != range)
                DrawOneWall(map, pos);
            start++;
        }
    }

    /// <summary>
    /// Marking 2 keeps later walls, trees and blocks off this cell.
    /// </summary>
    private void DrawOneWall(int[,] map, Vector3Int pos)
    {
        if (CanDraw(map, pos))
        {
            wall.SetTile(pos, wallTile);
            map[pos.x, pos.y] = 2;
        }
    }

    int randomPiece = 3;

    /// <summary>
    /// Excludes the four corner sectors held by start and exit, leaving 12. Each remaining sector
    /// is taken with chance needed over left, so when time is at least 1 exactly time distinct
    /// sectors come back, or all 12 when time is 12 or more.
    /// </summary>
    private List<Vector2Int> GetRandomHousePos(int time)
    {
        int range = (gridL * gridL);

        var sectors = Enumerable.Range(0, range)
            .Where((i) => (i != 0 && i != gridL - 1 && i != (gridL - 1) * gridL && i != range - 1));

        List<Vector2Int> resList = new List<Vector2Int>();

        float timeC = time;
        float rangeC = range - 4;
        if (rangeC <= timeC)
        {
            return sectors.Select(i => GridIntToVector2Int(i, gridL)).ToList();
        }

        foreach (var i in sectors)
        {
            float rand = (float)randS.NextDouble();
            if (rand <= timeC / rangeC)
            {
                resList.Add(GridIntToVector2Int(i, gridL));
                timeC--;
                if (timeC == 0) break;
            }

            rangeC--;
        }

        return resList;
    }

    /// <summary>
    /// For example, index 6 with gridL 4 gives column 2, row 1.
    /// </summary>
    private Vector2Int GridIntToVector2Int(int i, int gridL)
    {
        return new Vector2Int(i % gridL, i / gridL);
    }

    /// <summary>
    /// Picks a cell in the middle half of the sector. For example, sector (1,2) with units of 10
    /// gives x from 12 to 16 and y from 22 to 26, since integer Random.Range excludes its maximum.
    /// </summary>
    private Vector3Int GridIntToV3Int(Vector2Int pos, int widthUnit, int heightUnit)
    {
        return new Vector3Int(pos.x * widthUnit + UnityEngine.Random.Range(widthUnit / 4, widthUnit * 3 / 4),
            pos.y * heightUnit + UnityEngine.Random.Range(heightUnit / 4, heightUnit * 3 / 4), 0);
    }

    int gridL = 4;

    /// <summary>
    /// rand 0 to 3 picks the corner: bottom-left, bottom-right, top-right, top-left, each
    /// cornerDistance cells in.
    /// </summary>
    private Vector3Int GetCornerPosInt(int width, int height, int rand)
    {
        // Only logs; the corner is still returned. For example, width 30 with rand 1 gives x 24.
        if (width < 10 || height < 10)
        {
            Debug.LogError("map width height too small !");
        }

        if (rand == 0)
        {
            return new Vector3Int(cornerDistance, cornerDistance, 0);
        }
        else if (rand == 1)
        {
            return new Vector3Int(width - cornerDistance - 1, cornerDistance, 0);
        }
        else if (rand == 2)
        {
            return new Vector3Int(width - cornerDistance - 1, height - cornerDistance - 1, 0);
        }
        else
        {
            return new Vector3Int(cornerDistance, height - cornerDistance - 1, 0);
        }
    }

    int cornerDistance = 5;

    /// <summary>
    /// Mathf.PerlinNoise takes no seed, so which grass cells pass depends only on coordinates and
    /// treeModifier, not on the run.
    /// </summary>
    private void SetTrees(int[,] map, Grid grid, int width, int height)
    {
        float treeChooser = 1f;
        for (int i = 0; i < map.GetUpperBound(0); i++)
        {
            for (int j = 0; j < map.GetUpperBound(1); j++)
            {
                if (map[i, j] == 0)
                {
                    treeChooser = Mathf.PerlinNoise(i * treeModifier, j * treeModifier);
                    if (treeChooser < treeRatio)
                    {
                        PutPrefabOnMap(map, grid, treePrefabs[UnityEngine.Random.Range(0, treePrefabs.Length)],
                            new Vector3Int(i, j, 0), PrefabType.tree);
                    }
                }
            }
        }
    }

    private void SetBlock(int[,] map, Grid grid, int width, int height)
    {
        float chooser = 1f;
        // Blocks only go on sand cells at least 2 cells in from the low edges.
        for (int i = 2; i < map.GetUpperBound(0) - 3; i++)
        {
            for (int j = 2; j < map.GetUpperBound(1) - 3; j++)
            {
                if (map[i, j] == 1)
                {
                    chooser = Mathf.PerlinNoise(i * blockModifer, j * blockModifer);
                    if (chooser < blockRatio)
                    {
                        PutPrefabOnMap(map, grid, blockPrefabs[UnityEngine.Random.Range(0, blockPrefabs.Length)],
                            new Vector3Int(i, j, 0), PrefabType.block);
                    }
                }
            }
        }
    }

    private enum PrefabType
    {
        house,
        tree,
        block
    };

    /// <summary>
    /// Adding 0.5 targets the cell center, which is then turned into world space. For example, cell
    /// (3,4) becomes local (3.5,4.5) in cell units.
    /// </summary>
    private Vector3 MapPos(Grid grid, Vector3Int posInt)
    {
        return grid.LocalToWorld(grid.CellToLocalInterpolated(posInt + new Vector3(.5f, .5f, .5f)));
    }

    /// <summary>
    /// Boxes and objects go under the child StaticObjs and enemies under this transform. Because
    /// the three lists share spawnedObjectLocations, boxes pick first and objects last.
    /// </summary>
    public override void PutOn(MapManager mapManager)
    {
        if (spawnBoxOptions != null)
        {
            Spawn(transform.Find("StaticObjs"), mapManager, spawnBoxOptions.boxes);
        }

        if (spawnOptions != null)
        {
            Spawn(transform, mapManager, spawnOptions.enemys);
        }

        if (spawnObjOptions != null)
        {
            Spawn(transform.Find("StaticObjs"), mapManager, spawnObjOptions.objs);
        }
    }

    private List<Vector2Int> GetRandomSpawnPos(SpawnableBase objectToSpawn)
    {
        // Integer Random.Range excludes the maximum, so min 2 and max 5 yield 2 to 4 picks.
        int spawnTime = UnityEngine.Random.Range(objectToSpawn.minSpawnCount, objectToSpawn.maxSpawnCount);

        int range = spawnedObjectLocations.Count;
        List<Vector2Int> result = new List<Vector2Int>();
        float numberToChoose = spawnTime;
        float numberToGo = range;

        // Same selection as the house sectors: each point is taken with chance still needed over
        // points left.
        if (numberToGo <= numberToChoose)
        {
            foreach (var pos in spawnedObjectLocations)
            {
                result.Add(pos);
            }
        }
        else
        {
            foreach (var pos in spawnedObjectLocations)
            {
                float chooseChance = (float)randS.NextDouble();
                if (chooseChance <= (numberToChoose / numberToGo))
                {
                    result.Add(pos);
                    numberToChoose--;

                    if (numberToChoose == 0) break;
                }

                numberToGo--;
            }
        }

        // Removing the chosen points stops later spawns from reusing them.
        spawnedObjectLocations.RemoveAll(i => result.Contains(i));

        return result;
    }

    private void Spawn(Transform transform, MapManager mapManager, SpawnableBase[] spawnList)
    {
        // Reads the grid from the LevelGenerator on this object, and returns quietly if there is
        // no map yet or no Grid.
        int[,] map = GetComponent<LevelGenerator>().GetMap();

        var grid = mapManager.GetComponent<Grid>();
        if (map == null || grid == null) return;

        for (var i = 0; i < spawnList.Length; i++)
        {
            SpawnableBase objectToSpawn = spawnList[i];

            var allPos = GetRandomSpawnPos(objectToSpawn);

            for (var j = 0; j < allPos.Count; j++)
            {
                // Adds a random offset within one unit of the cell center.
                var pos = MapPos(grid, new Vector3Int(allPos[j].x, allPos[j].y, 0)) +
                          (Vector3)UnityEngine.Random.insideUnitCircle;
                objectToSpawn.PutOnMap(pos, transform, mapManager);
            }
        }
    }

    /// <summary>
    /// Claims a cell by writing 2, but only inside map range.
    /// </summary>
    private void SetMapUsed(int[,] map, int x, int y)
    {
        int width = map.GetUpperBound(0);
        int height = map.GetUpperBound(1);
        if (MapFunctions.IsInMapRange(x, y, width, height)) map[x, y] = 2;
    }
}
