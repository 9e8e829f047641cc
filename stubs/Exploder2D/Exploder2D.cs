// Stand-in for Exploder2D: Exploder2DObject.Explode deactivates the active objects tagged "Exploder2D" whose
// position lies within Radius (x/y) of the exploder, calls back ExplosionStarted at once and ExplosionFinished one
// frame later; Exploder2DSingleton holds the scene's exploder; Exploder2DUtils' SetActive and GetCentroid.
// Does not cut sprites into fragments, simulate or pool fragments, crack, or use Explodable components.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Exploder2D
{
    public class Exploder2DObject : MonoBehaviour
    {
        public enum ExplosionState
        {
            ExplosionStarted,
            ExplosionFinished,
        }

        public delegate void OnExplosion(float timeMS, ExplosionState state);

        public const string Tag = "Exploder2D";

        public float Radius = 10;

        public void Explode(OnExplosion callback)
        {
            float start = Time.time;
            Vector3 center = transform.position;
            var hit = new List<GameObject>();
            foreach (var go in EngineLoop.AllObjects)
            {
                if (!go.activeInHierarchy || !go.CompareTag(Tag)) continue;
                Vector3 p = Utils.Exploder2DUtils.GetCentroid(go);
                float dx = p.x - center.x, dy = p.y - center.y;
                if (dx * dx + dy * dy <= Radius * Radius) hit.Add(go);
            }
            foreach (var go in hit) go.SetActive(false);
            if (callback != null) callback(0, ExplosionState.ExplosionStarted);
            StartCoroutine(Finish(callback, start));
        }

        IEnumerator Finish(OnExplosion callback, float start)
        {
            yield return null;
            if (callback != null) callback((Time.time - start) * 1000f, ExplosionState.ExplosionFinished);
        }
    }

    /// <summary>Put it next to the scene's Exploder2DObject; Awake publishes that exploder.</summary>
    public class Exploder2DSingleton : MonoBehaviour
    {
        public static Exploder2DObject Exploder2DInstance;

        void Awake()
        {
            Exploder2DInstance = GetComponent<Exploder2DObject>();
        }
    }
}

namespace Exploder2D.Utils
{
    public static class Exploder2DUtils
    {
        public static void SetActive(GameObject obj, bool status)
        {
            obj.SetActive(status);
        }

        /// <summary>Here: the object's position (not the average of its renderers' bounds).</summary>
        public static Vector3 GetCentroid(GameObject obj)
        {
            return obj.transform.position;
        }
    }
}
