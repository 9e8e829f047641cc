// Stands in for UnityEngine.AnimatorStateInfo: the full-path hash of an Animator stand-in state.
// It carries no length, normalized time, tags, loops or short-name hashes.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
    }
}
