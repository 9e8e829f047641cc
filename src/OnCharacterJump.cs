/*
 * Animator state behaviour that, while its state is active, hides the animator's direct "Gun"
 * child and disables each Collider2D under the parent Rigidbody2D. Both are restored when the
 * state exits. The gun and body found on enter are cached, so exit restores those same objects.
 */
using UnityEngine;

public class OnCharacterJump : StateMachineBehaviour
{
    Rigidbody2D rb;
    Transform gun;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        rb = animator.GetComponentInParent<Rigidbody2D>();
        gun = animator.transform.Find("Gun");
        if (gun != null) {
            gun.gameObject.SetActive(false);
        }
        if (rb != null) {
            var cols = rb.GetComponentsInChildren<Collider2D>();
            foreach (var item in cols) {
                item.enabled = false;
            }
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (gun != null) {
            gun.gameObject.SetActive(true);
        }
        if (rb != null) {
            // Colliders are looked up again on exit, so colliders added during the state are
            // re-enabled as well.
            var cols = rb.GetComponentsInChildren<Collider2D>();
            foreach (var item in cols) {
                item.enabled = true;
            }
        }
    }
}
