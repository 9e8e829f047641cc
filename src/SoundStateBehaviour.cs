using UnityEngine;

public class SoundStateBehaviour : StateMachineBehaviour
{
    public AudioClip clip;
    public bool loop;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Each state entry restarts the Animator's own AudioSource with this clip; nothing happens
        // without one.
        var soure = animator.GetComponent<AudioSource>();
        if(soure != null)
        {
            soure.loop = loop;
            soure.clip = clip;
            soure.Play();
        }
    }
}
