/*
 * Fades a full-screen cover image in over 0.3 s when a PreLoading game state is broadcast, and out
 * when PostLoading arrives; other states are ignored.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class LoadingUI : MonoBehaviour
{
    public Image coverBg;
    private void Start()
    {
        MessageBroker.Default.Receive<GameState>().Subscribe(s =>
        {
            OnGameStateChange(s);
        });
    }

    private void OnGameStateChange(GameState state)
    {
        if (state == GameState.PreLoading)
        {
            FadeIn();
        }
        else if (state == GameState.PostLoading)
        {
            FadeOut();
        }
    }


    void FadeIn()
    {
        coverBg.DOFade(1, 0.3f);
    }

    void FadeOut()
    {
        coverBg.DOFade(0, 0.3f);
    }
}
