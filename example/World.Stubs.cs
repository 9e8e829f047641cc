using UnityEngine;
public static partial class World {
    static MapManager GeneratedMap() => Prefab(NewMap("Map 1-2", MapType.Outside, 10, 10));
    static MapManager SwarmMap() => Prefab(NewMap("Map 2-1", MapType.Outside, 10, 10));
    static MapManager[] BossMaps() => new[] { Prefab(NewMap("Boss1", MapType.Lift, 10, 10)) };
    static GameUI BuildGameUI(Transform root) => null;
}
