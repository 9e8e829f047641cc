/*
 * Door that, unless cfg.isCover, builds a random map at Start, hides it, and offsets it by the
 * door position minus its bornPt's local position. On entry it passes that map, which stays null
 * for cover doors, to GameManager.EnterDoor.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;

public class MapDoor : EKeyDoor {

    public MapDoorCfg cfg;
    private MapManager target;

    protected override void Start() {
        if (!cfg.isCover) {
            var prefab = cfg.RandomMap();
            this.target = GameObject.Instantiate(prefab);
            this.target.GenerateMap();
            this.target.gameObject.SetActive(false);
            this.target.transform.position = this.transform.position - this.target.bornPt.transform.localPosition;
        }
        base.Start();
    }

    protected override void EnterMap() {
        base.EnterMap();
        GameManager.Instance.EnterDoor(this.target, this.transform.position, this.cfg);
    }

}
