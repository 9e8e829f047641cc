/*
 * Door whose entry runs the base entry steps and then leaves the current map through GameManager's
 * mapDispatch.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;

public class PreDoor : EKeyDoor {

    protected override void EnterMap() {
        base.EnterMap();
        GameManager.Instance.mapDispatch.ExitMap();
    }
}
