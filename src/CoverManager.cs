/*
 * Hides the main player's game object while this component is enabled and shows it again on
 * disable. This happens only when isTimeMachine is set and a MainPlayer instance exists. Awake
 * publishes the static Instance.
 */
using UniRx;
using UnityEngine;

public class CoverManager : MonoBehaviour
{
    public static CoverManager Instance;
    public bool isTimeMachine;
    public FloatReactiveProperty camSpeed = new FloatReactiveProperty(1);
    
    public bool useMenuCam = true;
    void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        // The null check lets the cover run in scenes that have no main player.
        if (MainPlayer.Instance != null)
        {
            if (isTimeMachine)
            {
                MainPlayer.Instance.gameObject.SetActive(false);
            }
        }
    }

    private void OnDisable()
    {
        if (MainPlayer.Instance != null)
        {
            if (isTimeMachine)
            {
                MainPlayer.Instance.gameObject.SetActive(true);
            }
        }
    }
}
