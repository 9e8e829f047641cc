// Stands in for UnityEngine.AnimatorStateInfo: the full-path hash, length and normalized time of
// an Animator stand-in state. It carries no tags, loops or short-name hashes.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
    }
}
