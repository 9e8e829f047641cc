// Stands in for UnityEngine.StateMachineBehaviour: the callbacks the Animator stand-in calls on
// state entry and exit. No update, IK, move or sub-state-machine callbacks.
namespace UnityEngine
{
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
