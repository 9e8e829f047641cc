/*
 * On entering an animator state, plays the clip with the set loop flag on the animator's
 * AudioSource, if one exists.
 */
using UnityEngine;

public class SoundStateBehaviour : StateMachineBehaviour
{
    public AudioClip clip;
    public bool loop;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var source = animator.GetComponent<AudioSource>();
        if(source != null)
        {
            source.loop = loop;
            source.clip = clip;
            source.Play();
        }
    }
}
