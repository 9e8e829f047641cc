/*
 * Plays the box opening animation, then holds the open sprite.
 */
using UnityEngine;

public class AdsBoxAnim : MonoBehaviour,IBoxAnim
{
    private Animator anim;
    private int playId;
    public SpriteRenderer spR;
    public Sprite openSprite;

    void Awake()
    {
        if (anim==null)
        {
            anim = GetComponent<Animator>();
            // The trigger hash is computed once here and reused by ChangeState.
            playId = Animator.StringToHash("play");
        }
    }

    void OnOpenFinish()
    {
        spR.sprite = openSprite;
        // The open sprite stays shown until ChangeState enables the Animator again.
        anim.enabled = false;
    }

    public void ChangeState(bool isOpened)
    {
        anim.enabled = true;
        if (isOpened)
        {
            anim.SetTrigger(playId);
        }
    }
}
