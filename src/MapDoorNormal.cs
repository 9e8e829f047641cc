/*
 * Builds a random neighbouring map next to this door and swaps it in when the player comes close.
 * Start instantiates, generates and hides the map and places it beside the door. Update activates
 * the map and hides the door once MyNormal's distance is 2.5 or less.
 */
using UnityEngine;
using UniRx;

public class MapDoorNormal : MonoBehaviour {
    public MapDoorCfg cfg;
    private MapManager target;
    public PositionValue playerPos;
    

    // Start is called before the first frame update
    void Start() {
        var prefab = this.cfg.RandomMap();
        this.target = GameObject.Instantiate(prefab);
        target.GenerateMap();
        target.gameObject.SetActive(false);
        target.transform.parent = this.transform.parent;
        var anchor = target.transform.Find("Doors/DoorAnchor");
        if (anchor != null) {
            // With a Doors/DoorAnchor child, the map is offset by one direction step minus the
            // anchor's local position. Otherwise it is offset by two steps minus bornPt's local
            // position.
            target.transform.position = this.transform.position + this.cfg.direction - anchor.transform.localPosition;
        } else {
            target.transform.position = this.transform.position +  2 * cfg.direction - this.target.bornPt.transform.localPosition;
        }
    }

    // Update is called once per frame
    void Update()
    {
        var mag = MyNormal(this.playerPos.prop.Value, this.transform.position);
        if (mag <= 2.5f) {
            this.target.gameObject.SetActive(true);
            this.gameObject.SetActive(false);
        }
    }

    float MyNormal(Vector3 v1, Vector3 v2) {
        
        // Axes the door does not face count at half distance. For direction (1,0) and offset
        // (2,4), the result is max(2/1, 4/2) = 2, which is within 2.5.
        var xMul = cfg.direction.x == 0 ? 2 : 1;
        var yMul = cfg.direction.y == 0 ? 2 : 1;
        return Mathf.Max(Mathf.Abs(v1.x - v2.x) / xMul, Mathf.Abs(v1.y - v2.y) / yMul);
    }
}
