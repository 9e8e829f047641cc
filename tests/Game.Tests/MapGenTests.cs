/*
 * Checks the generated map of level 1-2 and the dungeon-room map: how the game enters them, where
 * the player and the exit land, the gaps in house walls, the spawn grid and whether the seed
 * repeats the result. Prefab is the first map of the first level's second door. Generate
 * instantiates it and calls GenerateMap, so most rule tests run without starting a game. Cell
 * floors a world position to its tile cell, which the corner, house and spawn checks compare
 * against.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

/// <summary>The generated map (Map 1-2).</summary>
public class MapGenTests : GameTest {
    static MapManager Prefab => World.levelModel.levels[0].MapDoors[1].maps[0];

    /// <summary>A fresh generated map at the origin, as MainManager makes one.</summary>
    static MapManager Generate() {
        var map = Object.Instantiate(Prefab);
        map.GenerateMap();
        return map;
    }

    /// <summary>
    /// Flooring, not rounding: (5.5, 5.9) gives cell (5, 5).
    /// </summary>
    static Vector3Int Cell(Vector3 p) => new Vector3Int(Mathf.FloorToInt(p.x), Mathf.FloorToInt(p.y), 0);

    [Fact]
    public void LeavingTheFirstLevelEntersTheGeneratedMapWithItsCountsShown() {
        StartGame();
        Run("fire on", "wait 3", "fire off", "goto ExitDoor", "wait 4");
        var map = GameManager.Instance.mapDispatch.current;
        Assert.Equal("Map 1-2(Clone)", map.name);
        var show = Host.Show();
        // The map line must name the map and give four tile counts.
        Assert.Matches(@"map: Map 1-2\(Clone\) \(grassFloor \d+, sandFloor \d+, uponGrass \d+, Walls \d+\)", show);
        // The player stands on the born point, on a start corner, and the exit takes another corner.
        var m = System.Text.RegularExpressions.Regex.Match(show, @"generated: seed 7 born \(.+\) at cell (\((?:5|33), (?:5|33)\)) exit at cell (\((?:5|33), (?:5|33)\)) houses 2 trees \d+ blocks \d+ \| boxes [12] enemies [23] objects [12]");
        // Group 1 is the born cell and group 2 the exit cell, each a corner with 5 or 33 on both
        // axes, and the two must differ.
        Assert.True(m.Success, show);
        Assert.NotEqual(m.Groups[1].Value, m.Groups[2].Value);
        Assert.Equal(map.bornPt.position, Player.transform.position);
        Assert.True(map.IsFloor(map.bornPt.position));
        // The cell half a unit down and to the left of the map's origin must be wall.
        Assert.True(map.IsWall(map.transform.position + new Vector3(-0.5f, -0.5f, 0)));
    }

    [Fact]
    public void TheDungeonRoomMapIsBornInARoomAndSpawnsEnemies() {
        StartGame();
        // Setting the chapter to 1 sends the next exit door to Map 2-2.
        World.levelModel.chapterNum.Value = 1;
        Run("goto ExitDoor", "wait 4");   // the chapter's second door
        var map = GameManager.Instance.mapDispatch.current;
        Assert.Equal("Map 2-2(Clone)", map.name);
        // Born in the first room, on ground; the brush spawned on the map's own cells.
        Assert.True(map.IsFloor(Player.transform.position));
        Assert.NotEmpty(map.GetComponentsInChildren<EnemyController>());
    }

    [Fact]
    public void TheGeneratorStreamGoesThroughItsStatesInOrder() {
        var map = Object.Instantiate(Prefab);
        var states = new List<MapGenerateState>();
        // Subscribing before GenerateMap catches every state from Start to End.
        map.levelGenerator.GenerateState().Subscribe(states.Add);
        map.GenerateMap();
        Assert.Equal(new[] { MapGenerateState.Start, MapGenerateState.Creating, MapGenerateState.AfterRenderMap, MapGenerateState.Spawning, MapGenerateState.End }, states);
    }

    [Fact]
    public void StartAndExitTakeTwoDifferentCorners() {
        // Four fresh maps must each put the born cell and the exit on two different cells out of
        // these four corners.
        var corners = new[] { new Vector3Int(5, 5, 0), new Vector3Int(33, 5, 0), new Vector3Int(33, 33, 0), new Vector3Int(5, 33, 0) };
        for (int i = 0; i < 4; i++) {
            var map = Generate();
            var born = Cell(map.bornPt.position);
            var exit = Cell(map.GetComponentInChildren<MapDoor>().transform.position);
            Assert.Contains(born, corners);
            Assert.Contains(exit, corners);
            Assert.NotEqual(born, exit);
            var start = map.transform.Find("StaticObjs").Cast<Transform>().Single(t => t.name.StartsWith("Start"));
            // The Start object sits one cell above the born cell.
            Assert.Equal(born + Vector3Int.up, Cell(start.position));
        }
    }

    [Fact]
    public void EachHouseWallSideKeepsAGap() {
        var map = Generate();
        // A cell with no tile in this tilemap has no wall.
        var wall = map.transform.Find("Wall/Walls").GetComponent<Tilemap>();
        var houses = map.transform.Find("StaticObjs").Cast<Transform>().Where(t => t.name.StartsWith("House")).ToList();
        Assert.Equal(2, houses.Count);
        int checkedSides = 0;
        foreach (var h in houses) {
            // c is the cell two above the house's floored position, and each side runs 17 cells
            // long.
            var c = Cell(h.position) + new Vector3Int(0, 2, 0);
            // Three sides are checked: the bottom from c + (-8, -8) going right, the left from the
            // same cell going up, and the right from c + (8, -8) going up.
            foreach (var side in new[] { (new Vector3Int(-8, -8, 0), new Vector3Int(1, 0, 0)), (new Vector3Int(-8, -8, 0), new Vector3Int(0, 1, 0)), (new Vector3Int(8, -8, 0), new Vector3Int(0, 1, 0)) }) {
                // Only cells inside the one-cell margin take walls (the edge walls lie outside it).
                var cells = Enumerable.Range(0, 17).Select(k => c + side.Item1 + side.Item2 * k).Where(p => p.x >= 1 && p.x < 37 && p.y >= 1 && p.y < 37).ToList();
                // Sides cut short by the margin have fewer than 17 cells left and are skipped.
                if (cells.Count < 17 || side.Item2.x == 0 && (cells[0].x < 1 || cells[0].x >= 37)) continue;
                int run = 0, best = 0;
                foreach (var p in cells) {
                    // run counts empty cells in a row and best keeps the longest, so ##...###
                    // gives 3.
                    run = wall.GetTile(p) == null ? run + 1 : 0;
                    best = Mathf.Max(best, run);
                }
                // The message draws the side with . for an empty cell and # for a wall.
                Assert.True(best >= 3, "no gap on a side of the house at " + c + ": " + string.Join("", cells.Select(p => wall.GetTile(p) == null ? "." : "#")));
                checkedSides++;
            }
        }
        // At least one side must have lain fully inside the margin.
        Assert.True(checkedSides > 0);
    }

    [Fact]
    public void SpawnsTakeFreeGridCellsOneEach() {
        var map = Generate();
        var cells = map.levelGenerator.GetMap();
        // Boxes other than AdsBox are measured half a unit above their position, while enemies and
        // exploding objects are measured at theirs.
        var spawned = map.transform.Find("StaticObjs").GetComponentsInChildren<Box>().Where(b => !(b is AdsBox)).Select(b => b.transform.position + Vector3.up * 0.5f)
            .Concat(map.GetComponentsInChildren<EnemyController>().Select(e => e.transform.position))
            .Concat(map.GetComponentsInChildren<ObjExplode>().Select(o => o.transform.position)).ToList();
        Assert.True(spawned.Count >= 4);
        var used = new HashSet<Vector2Int>();
        foreach (var p in spawned) {
            // Snaps x to the nearest column in steps of 4 from 3 (3, 7, 11, ...): x = 11.6 gives
            // round(8.1 / 4) = 2, so i = 11.
            int i = Mathf.RoundToInt((p.x - 3.5f) / 4) * 4 + 3;
            // Snaps y to rows counted down from 35 in steps of 3 (35, 32, 29, ...): y = 32.4 gives
            // round(3.1 / 3) = 1, so j = 32.
            int j = 35 - Mathf.RoundToInt((35.5f - p.y) / 3) * 3;
            // Each spawn must lie within about one unit of its cell's centre.
            Assert.True(Vector2.Distance(p, new Vector2(i + 0.5f, j + 0.5f)) <= 1.01f);
            Assert.InRange(i, 3, 34);
            Assert.InRange(j, 3, 35);
            // The grid values at the cell and at the cell below it must both be under 2.
            Assert.True(cells[i, j] < 2 && cells[i, j - 1] < 2);
            // HashSet.Add returns false for a repeat, so two spawns can never share a cell.
            Assert.True(used.Add(new Vector2Int(i, j)));
        }
    }

    [Fact]
    public void TheSameSeedGivesTheSameGroundAndAnotherSeedAnother() {
        // A 40 by 40 ground made with seed 7 must match another made with seed 7 and differ from
        // one made with seed 8.
        var a = Prefab.levelGenerator.mapSetting.GenerateMap(40, 40, 7);
        Assert.Equal(a, Prefab.levelGenerator.mapSetting.GenerateMap(40, 40, 7));
        Assert.NotEqual(a, Prefab.levelGenerator.mapSetting.GenerateMap(40, 40, 8));
        // Sorts sandFloor's used cells by x * 100 + y so that two maps compare as strings.
        string Ground(MapManager m) => string.Join(";", m.transform.Find("sandFloor").GetComponent<Tilemap>().GetUsedPositions().OrderBy(p => p.x * 100 + p.y));
        var first = Ground(Generate());
        Assert.Equal(first, Ground(Generate()));
        // Changing the prefab's seed to 8 changes the ground of the next map generated.
        Prefab.levelGenerator.mapSetting.seed = 8;
        Assert.NotEqual(first, Ground(Generate()));
    }
}
