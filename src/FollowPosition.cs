/*
 * Moves this object to each position the assigned position asset publishes.
 */
using UnityEngine;

using UniRx;

public class FollowPosition : MonoBehaviour {
    public PositionValue posStream;
	// Use this for initialization
	void Start () {
		posStream.prop.Subscribe (p => {
			transform.position = p;
		}).AddTo (this);
	}
}
