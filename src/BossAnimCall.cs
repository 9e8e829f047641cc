/*
 * Forwards animation callbacks to the boss's weapon and movement components, so attack and
 * movement timing follow the animation.
 */
using UnityEngine;

public class BossAnimCall : MonoBehaviour {
    public EnemyWeapon bossGun;
    public EnemyMove bossMove;
    
    public void AnimRealAttack( ) 
    {
        this.bossGun.AnimRealAttack();
       
    }

    public void AnimMoveStop()
    {
        this.bossMove.AnimMoveStop();
    }

    public void AnimMoveTowardsPlayer( ) {
        this.bossMove.AnimMoveTowardsPlayer();
    }
    
}
