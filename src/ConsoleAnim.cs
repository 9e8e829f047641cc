/*
 * Fires the Animator's "play" trigger each time the box opens; closing does nothing.
 */
using UnityEngine;

public class ConsoleAnim : MonoBehaviour,IBoxAnim
{
    Animator anim;
    int playId;
    /// <summary>
    /// The child Animator and the trigger hash are cached once.
    /// </summary>
    void Start(){
        if(anim == null)
        {
            anim = GetComponentInChildren<Animator>();
            playId = Animator.StringToHash("play");
        }
        
    }
    public void ChangeState(bool isOpened){
        if(isOpened)
        {
            anim.SetTrigger(playId);
        }
    }
}
