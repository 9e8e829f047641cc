/*
 * Builds a level in two calls. GenerateMap clears the brush and takes a seed from play time or
 * from the fixed seed in mapSetting. It then asks mapSetting for a cell grid by the chosen
 * algorithm and has the brush paint it. PutOn then lets mapSetting and the brush place objects.
 * The grid is kept in _map and read back through GetMap, so GenerateMap must run before PutOn.
 * Each stage is pushed into stateStream for observers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
public class LevelGenerator : MonoBehaviour, IPutable
{
    [Tooltip("Width of our map")] public int width;
    [Tooltip("Height of our map")] public int height;
    [Tooltip("The settings of our map")] public MapSettings mapSetting;

    public IMapBrush brush;

    /// <summary>
    /// The cells of the last generated map, of either algorithm.
    /// </summary>
    int[,] _map;
    /// <summary>
    /// Replays the current stage to each new subscriber. RenderMap is only reached on the
    /// DungeonRoom branch, and PutOn adds Spawning then End.
    /// </summary>
    public ReactiveProperty<MapGenerateState> stateStream = new ReactiveProperty<MapGenerateState>();

    void Start()
    {
        stateStream.Value = MapGenerateState.Start;
    }

    public void GenerateMap()
    {
        ClearMap();
        float seed;

        if (mapSetting.randomSeed)
        {
            seed = Time.time;
        }
        else
        {
            seed = mapSetting.seed;
        }

        stateStream.Value = MapGenerateState.Creating;

        if (mapSetting.algorithm == Algorithm.DungeonRoom)
        {
            // The room algorithm builds from this transform and ignores width and height.
            _map = mapSetting.GenerateMapTile(transform, seed);
            stateStream.Value = MapGenerateState.RenderMap;
            MapFunctions.RenderMapTile(_map, brush);
        }
        else
        {
            _map = mapSetting.GenerateMap(width, height, seed);
            MapFunctions.RenderMapBrush(_map, brush);
        }

        stateStream.Value = MapGenerateState.AfterRenderMap;
    }

    public int[,] GetMap()
    {
        return _map;
    }

    List<Vector3Int> GetVector3IntList(int[,] map)
    {
        List<Vector3Int> res = new List<Vector3Int>();
        int width = map.GetUpperBound(0);
        int height = map.GetUpperBound(1);

        for (int j = 0; j < height; j++)
        {
            for (int i = 0; i < width; i++)
            {
                res.Add(new Vector3Int(i, j, map[i, j]));
            }
        }

        return res;
    }

    public IObservable<MapGenerateState> GenerateState()
    {
        return stateStream.AsObservable();
    }

    public void ClearMap()
    {
        brush.ClearAllTiles();
    }

    public void PutOn(MapManager mapManager)
    {
        stateStream.Value = MapGenerateState.Spawning;
        mapSetting.PutOn(mapManager);
        brush.PutOn(mapManager);
        stateStream.Value = MapGenerateState.End;
    }
}
