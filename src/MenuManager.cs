/*
 * Keeps the live menu instance in a static field and clears it when that instance is destroyed.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {
	private static MenuManager menuManager;

	protected void Awake() {
		menuManager = this;
	}

	protected void OnDestroy () {
		if(menuManager == this) {
			menuManager = null;
		}
	}
}
