/*
 * Hides its own GameObject whenever OnEnd is invoked.
 */
using UnityEngine;

public class AnimEndClose : MonoBehaviour
{
    public void OnEnd() {
        this.gameObject.SetActive(false);
    }
}
