// Stands in for UnityEngine.Shader: PropertyToID gives a stable hash of the property name, Find
// gives a named placeholder. It does not compile, load or run any shader.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        public static int PropertyToID(string name) => StringHash.Fnv1a(name);

        /// <summary>The same placeholder for the same name.</summary>
        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name, out var s) || s == null)
            {
                s = new Shader { name = name };
                found[name] = s;
            }
            return s;
        }
    }
}
