using UnityEngine;
public static partial class World {
}
