/*
 * Keeps a stack of nested maps. Entering a sub-map hides the map below it, and leaving reveals
 * that map again. EnterMap and a successful ExitMap point current at the top map. IsFloor and
 * IsWall forward to current and return false before any map is entered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class MapDispatch : MonoBehaviour
{
    public MapManager current;
    public Stack<MapManager> mapStack = new Stack<MapManager>();

    public void EnterMap(MapManager next, Vector3 pos)
    {
        if (mapStack.Count > 0 ) {
            var preMap = mapStack.Peek ();
            preMap.gameObject.SetActive (false);
        }
        current = next;
        next.gameObject.SetActive (true);

        next.enterPos = pos;
        // Z is zeroed so the stored entry point lies on the 2D plane.
        next.enterPos.z = 0;

        Debug.Log ("enter " + next.name + " " + next.enterPos);
        mapStack.Push (next);
        next.AfterEnter ();
    }

    public void ExitMap()
    {
        // Pop throws on an empty stack, so each ExitMap must follow an earlier EnterMap.
        var pre = mapStack.Pop ();

        Debug.Log ("exit " + pre.name + " " + pre.enterPos);

        pre.gameObject.SetActive (false);

        if (mapStack != null && mapStack.Count > 0) {
            var peek = mapStack.Peek ();
            if (peek != null) {
                current = peek;
                peek.gameObject.SetActive (true);
            }
        } else {
            Debug.LogError ("MapDispatch peek null on ExitMap");
        }
    }

    public void Reset(){
        // Hides every stacked map and empties the stack; current is left as it was.
        while (mapStack.Count > 0) {
            var m = mapStack.Pop ();
            m.gameObject.SetActive (false);
        }
    }

    public bool IsFloor(Vector3 pos)
    {
        if (current != null) {
            return current.IsFloor (pos);
        } else {
            Debug.Log ("Current null");
            return false;
        }
    }

    public bool IsWall(Vector3 pos)
    {
        if (current != null) {
            return current.IsWall (pos);
        } else {
            Debug.Log ("Current null");
            return false;
        }
    }
}
