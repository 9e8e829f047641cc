// Stands in for UnityEngine.Shader: PropertyToID gives a stable hash of the property name.
// It does not compile, load or run any shader.
namespace UnityEngine
{
    public class Shader : Object
    {
        public static int PropertyToID(string name) => StringHash.Fnv1a(name);
    }
}
