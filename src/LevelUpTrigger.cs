/*
 * Activates the animator's object and fires its "play" trigger when the parent PlayerControl's
 * level goes up.
 */
using System.Linq;
using UnityEngine;
using UniRx;

public class LevelUpTrigger : MonoBehaviour
{
    public Animator anim;
    private int playId;

    private void Start()
    {
        var player = GetComponentInParent<PlayerControl>();
        // Pairs each later level value with the latest value of the full stream and keeps only
        // positive differences; OnLevelUp ignores that number.
        player.cfgCtrl.playerLevel.Skip(1)
            .CombineLatest(player.cfgCtrl.playerLevel, (a, b) => a - b)
            .Where(n => n > 0)
            .Subscribe(l => 
            {
                OnLevelUp(l);
            });
        playId = Animator.StringToHash("play");
    }

    private void OnLevelUp(int level)
    {
        anim.gameObject.SetActive(true);
        anim.SetTrigger(playId);
    }
}
