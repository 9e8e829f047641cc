/*
 * Finds its floor and wall tilemaps by child path and answers floor and wall queries for world
 * positions. It also lets child objects place themselves once the map exists. GenerateMap runs
 * that placement at once, or waits until the level generator reports AfterRenderMap. AfterEnter
 * notifies the IAfterEnter children on each entry. A Restart message clears the placement cache,
 * so the next GenerateMap places the children again.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;
using UniRx;

/// <summary>
/// 地图对象中挂载此脚本
/// </summary>
[RequireComponent(typeof(Grid))]
public class MapManager : MonoBehaviour {
	public Transform bornPt;
	[HideInInspector] public Vector3 enterPos;
	public MapCfg cfg;
	/// <summary>
	/// Cached IPutable children; non-null means placement has already run for this map instance.
	/// </summary>
	IPutable[] pts;
	public MapType type;

    IDisposable cancel;

    public LevelGenerator levelGenerator;

    Grid grid;
    Tilemap floor;
    Tilemap grassfloor;
    Tilemap sandfloor;
    Tilemap wall;

    Transform staticObjTrans;

    ContactFilter2D wallfilter2D;
    /// <summary>
    /// Raycast results are capped at three, which is enough because only hit versus no hit matters.
    /// </summary>
    RaycastHit2D[] hit2Ds = new RaycastHit2D[3];

    void Awake() {
        // Children are found by fixed paths: Floor, grassFloor, sandFloor and Wall/Walls. A
        // missing child leaves its tilemap null, which changes the test IsFloor and IsWall use.
        Transform floor0 = transform.Find ("Floor");
        if (floor0 != null) {
            floor = floor0.GetComponent<Tilemap> ();
        }
        Transform grassfloor0 = transform.Find("grassFloor");
        if (grassfloor0 != null) {
            grassfloor = grassfloor0.GetComponent<Tilemap>();
        }
        Transform sandfloor0 = transform.Find("sandFloor");
        if (sandfloor0 != null) {
            sandfloor = sandfloor0.GetComponent<Tilemap>();
        }
        Transform wall0 = transform.Find ("Wall/Walls");
        if (wall0 != null) {
            wall = wall0.GetComponent<Tilemap>();
        }

        grid = GetComponent<Grid> ();

        // Wall checks hit colliders on the Wall or Key layers.
        wallfilter2D.SetLayerMask (1 << LayerMask.NameToLayer ("Wall") | 1 << LayerMask.NameToLayer("Key"));
    }

    void Start() {
        MessageBroker.Default.Receive<GameState> ()
            .Where (s => s == GameState.Restart)
            .Subscribe (_ =>{
                OnRestart();
            })
            .AddTo(this);
    }

    void OnRestart() {
        pts = null;
        if (cancel != null) {
            cancel.Dispose ();
        }
    }

	public void GenerateMap() {
        if (levelGenerator != null) {
            levelGenerator.GenerateMap();
            // First completes after the first AfterRenderMap state. Errors are swallowed, so a
            // failed generation never places the children.
            levelGenerator.GenerateState()
                .Where(s => s == MapGenerateState.AfterRenderMap)
                .First()
                .Subscribe(
                    s => {
                        InitPutPts ();
                    },
                    ex => { }
                )
                .AddTo(this);
        } else {
            InitPutPts ();
        }
    }

    void InitPutPts() {
        // The null check stops PutOn from running twice on the same map until a restart clears
        // pts.
        if (pts == null) {
            pts = GetComponentsInChildren<IPutable> ();
            for (int i = 0;i < pts.Length;i++) {
                pts [i].PutOn (this);
            }
        }
    }

	public void AfterEnter() {
        // Unlike placement, this runs on every call and is not cached.
        IAfterEnter[] pts = GetComponentsInChildren<IAfterEnter> ();
        for (int i = 0;i < pts.Length;i ++) {
            pts [i].AfterEnter (this);
        }
	}

    public bool IsFloor(Vector3 pos) {
        if (grid != null) {
            Vector3Int p = grid.WorldToCell (pos);
            // The Floor tilemap is used when present. Otherwise both grass and sand tilemaps must
            // exist, and a tile on either counts. In both cases, a Wall or Key collider at the
            // point makes it not floor.
            if (floor != null) {                
                var tileBase = floor.GetTile (p);
                return tileBase != null && !RayHitWall(pos);
            }else if (grassfloor != null && sandfloor != null) {
                var grassFloorBase = grassfloor.GetTile(p);
                var sandFloorBase = sandfloor.GetTile(p);
                return (grassFloorBase != null || sandFloorBase != null) && !RayHitWall(pos);
            }             else{
                Debug.Log ("map floor null");
                return false;
            }
        } else {
            Debug.Log ("map grid null");
            return false;
        }
    }

    bool RayHitWall(Vector3 pos) {
        // A zero-length ray acts as a point test and reports colliders that overlap pos.
        var hitCount = Physics2D.Raycast (pos, Vector2.zero, wallfilter2D, hit2Ds);
        if (hitCount > 0) {
            Debug.Log ("hit wall");
        }
        return hitCount > 0;
    }

    public bool IsWall(Vector3 pos) {
        if (grid != null) {
            Vector3Int p = grid.WorldToCell (pos);
            // With a wall tilemap, only its tiles count. Without one, any Wall or Key collider at
            // the point does.
            if (wall != null) {                
                var tileBase = wall.GetTile (p);
                return tileBase != null;
            } else {
                return RayHitWall(pos);
            }
        } else {
            Debug.Log ("map grid null");
            return false;
        }
    }
}
