/*
 * Static helpers for 2D Unity code: flat direction vectors, JSON file paths under the persistent
 * data folder, layer mask tests and a distance along the larger axis.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.Audio;

public static class Utility {
    // Direction Vector
    public static Vector2 Direction(Vector3 to, Vector3 from) {
        Vector2 dir = Vector2.zero;
        Vector3 ret = to - from;
        dir.x = ret.x;
        dir.y = ret.y;
        // z is dropped before normalizing, so (3,4,9) minus (0,0,0) gives (0.6,0.8); equal x and y
        // give zero.
        dir = dir.normalized;
        return dir;
    }
    // Save File
    public static string SavedSettingsPath(string name) {
        return Path.Combine(Application.persistentDataPath, name + ".json");
    }

    public static string SavedDataPath(string name) {
        return Path.Combine(Application.persistentDataPath, name + ".json");
    }

    // Vector2 to Vector3
    public static Vector3 v2v3(Vector2 v2)
    {
        return new Vector3(v2.x, v2.y, 0);
    }

    public static bool CheckLayer(this Collision2D col, LayerMask mask)
    {
        return Contains(col.gameObject.layer, mask);
    }
    public static bool Contains(int layer, LayerMask mask)
    {
        // True only when the layer's bit is already set, e.g. layer 3 in mask 8.
        return mask == (mask | (1 << layer));
    }

    public static float MyNormal(Vector3 v1, Vector3 v2)
    {
        // Takes the larger of the x and y gaps and ignores z.
        return Mathf.Max(Mathf.Abs(v1.x - v2.x), Mathf.Abs(v1.y - v2.y));
    }
}
