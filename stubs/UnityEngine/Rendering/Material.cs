// Stands in for UnityEngine.Material: a record of its color and float properties (keyed by
// Shader.PropertyToID). It does not draw anything; other property kinds are not kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        [SerializeField] List<int> floatIds = new List<int>();
        [SerializeField] List<float> floatValues = new List<float>();

        public void SetFloat(int nameID, float value)
        {
            int i = floatIds.IndexOf(nameID);
            if (i < 0) { floatIds.Add(nameID); floatValues.Add(value); }
            else floatValues[i] = value;
        }

        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);

        /// <summary>0 when the property was never set.</summary>
        public float GetFloat(int nameID)
        {
            int i = floatIds.IndexOf(nameID);
            return i < 0 ? 0f : floatValues[i];
        }

        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
    }
}
