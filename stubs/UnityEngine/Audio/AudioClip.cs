// Stands in for UnityEngine.AudioClip: a named placeholder with a length in seconds.
// It holds no samples and cannot be decoded or heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Seconds; settable by the host (extra), 0 by default.</summary>
        public float length { get; set; }

        /// <summary>Extra: blank placeholder clips for the host.</summary>
        public AudioClip(string name, float length = 0f) { this.name = name; this.length = length; }
    }
}
