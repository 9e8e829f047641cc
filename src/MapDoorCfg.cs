/*
 * Picks the map a door leads to. RandomMap picks uniformly. GetCoverMap uses the chapter number
 * when isRepeat is set; otherwise it maps FireBase to FireBase, Outside to OnRoad and anything
 * else to Lift. GetMapOf returns the first map of a type, or maps[0] if none matches.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MapDoorCfg", menuName = "Data/MapDoorCfg", order = 0)]
public class MapDoorCfg : ScriptableObject {
    public MapManager[] maps;
    public ItemCfg[] keys;
    public bool isCover;
    public bool isRepeat;
    public Vector3 direction = Vector3.up;

    public MapManager RandomMap() {
        int index = UnityEngine.Random.Range(0, maps.Length);
        return maps[index];
    }

    public MapManager GetCoverMap(MapType toMapType) {
        if(isRepeat) {
            // The chapter index is clamped to the last map; with 3 maps and chapterNum 5 it gives
            // index 2.
            int chapterIndex = Mathf.Min(maps.Length - 1, DataStore.Instance.chapterNum);
            return maps[chapterIndex];
        } else {
            if(toMapType == MapType.FireBase) {
                return GetMapOf(MapType.FireBase);
            } else if(toMapType == MapType.Outside) {
                return GetMapOf(MapType.OnRoad);
            } else if(toMapType == MapType.Lift) {
                return GetMapOf(MapType.Lift);
            }
        }
        return GetMapOf(MapType.Lift);
    }

    public MapManager GetMapOf(MapType type) {
        for(int i = 0;i < maps.Length;i++) {
            MapManager map = maps[i];
            if(map.type == type) {
                return map;
            }
        }
        return maps[0];
    }
}
