// Stands in for UnityEngine.MaterialPropertyBlock: float overrides keyed by Shader.PropertyToID,
// copied in and out of a Renderer. Other property kinds are not kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public void Clear() => floats.Clear();
    }
}
