// Stands in for UnityEngine.Renderer: a record of sortingOrder and the
// per-renderer property block. Nothing is drawn, sorted or culled.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder;
        // Per-renderer overrides (SetPropertyBlock); kept as lists so a clone copies them.
        [SerializeField] List<int> blockIds = new List<int>();
        [SerializeField] List<float> blockValues = new List<float>();

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            blockIds.Clear();
            blockValues.Clear();
            if (properties == null) return;
            foreach (var kv in properties.floats) { blockIds.Add(kv.Key); blockValues.Add(kv.Value); }
        }

        /// <summary>Clears the block, then fills it with this renderer's overrides.</summary>
        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.Clear();
            for (int i = 0; i < blockIds.Count; i++) properties.SetFloat(blockIds[i], blockValues[i]);
        }
    }
}
