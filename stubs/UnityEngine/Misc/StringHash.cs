// Stands in for the string hashing behind Unity's Animator.StringToHash and Shader.PropertyToID:
// a stable FNV-1a 32-bit hash of the UTF-8 bytes. It does not reproduce Unity's actual hash values.
using System.Text;

namespace UnityEngine
{
    internal static class StringHash
    {
        public static int Fnv1a(string s)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (byte b in Encoding.UTF8.GetBytes(s ?? ""))
                {
                    h ^= b;
                    h *= 16777619;
                }
                return (int)h;
            }
        }
    }
}
