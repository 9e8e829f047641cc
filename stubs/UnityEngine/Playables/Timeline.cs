// Stands in for UnityEngine.Timeline, which src imports but never uses: the namespace exists and
// holds nothing.
namespace UnityEngine.Timeline { }
