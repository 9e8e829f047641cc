/*
 * Plays each timeline pushed through showStream, as long as one is given and the director's object
 * is active. Before playing, it takes the black bar object and camera brain from MainManager's
 * BindObjs and binds them to tracks by stream name.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Playables;

public class StartShow : MonoBehaviour
{
    public PlayableDirector director;
    public StartShowCfgValue showStream;

    private GameObject blackBarObj;
    private GameObject mainBrain;

    private void Start()
    {
        showStream.prop.Subscribe(cfg =>
        {
            Show(cfg);
        }).AddTo(this);
    }

    void Show(PlayableAsset timeline)
    {
        if (timeline != null && director.gameObject.activeSelf)
        {
            BindObjs(timeline);
            Debug.Log("SHow timeLine");
            director.Play(timeline);
        }
    }

    void BindObjs(PlayableAsset playableAsset)
    {
        // Without a MainManager, the fields keep whatever an earlier call stored.
        if (MainManager.Instance != null)
        {
            blackBarObj = MainManager.Instance.bindObjs.blackBarObj;
            mainBrain = MainManager.Instance.bindObjs.mainBrain;
        }
        // Tracks are matched by exact name. Both "Black" tracks go to the black bar object and
        // "Cinemachine Track" goes to the brain. Other tracks, or tracks whose object is null, are
        // left as they are.
        foreach (var binding in playableAsset.outputs)
        {
            if (binding.streamName == "Activation Track Black" && blackBarObj != null)
            {
                Debug.Log(binding.streamName);
                director.SetGenericBinding(binding.sourceObject, blackBarObj);
            }
            else if (binding.streamName == "Animation Track Black" && blackBarObj != null)
            {
                Debug.Log(binding.streamName);
                director.SetGenericBinding(binding.sourceObject, blackBarObj);
            }
            else if (binding.streamName == "Cinemachine Track" && mainBrain != null)
            {
                Debug.Log(binding.streamName);
                director.SetGenericBinding(binding.sourceObject, mainBrain);
            }
        }
    }
}
