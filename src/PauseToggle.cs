/*
 * Reacts to game state changes. Entering InLevelPause sets timeScale to 0 and moves the mixer to
 * the pause snapshot over 0.1 s. Entering InLevel sets timeScale to 1, restores the normal
 * snapshot and shows the play button. Leaving InLevel hides the button, and leaving the pause
 * state does nothing by itself.
 */
using System;
using UnityEngine;
using UniRx;
using UnityEngine.Audio;

public class PauseToggle : MonoBehaviour
{
    public GameStatus gameStatus;
    public GameObject playBtn;
    // 此处暂定暂停时对game音频的处理
    public AudioMixerSnapshot nomalSnapshot;
    public AudioMixerSnapshot pauseSnapshot;

    public void PauseSound()
    {
        pauseSnapshot.TransitionTo(.1f);
    }

    public void NormalSound()
    {
        nomalSnapshot.TransitionTo(.1f);
    }

    private void Start()
    {
        // Both subscriptions see every state value, so one state change can run both handlers.
        gameStatus.gameState.Select(v => v==GameState.InLevelPause)
            .Subscribe(b => OnPause(b))
            .AddTo(this);
        gameStatus.gameState.Select(v => v == GameState.InLevel)
            .Subscribe(b => OnInLevel(b))
            .AddTo(this);
    }

    private void OnPause(bool b)
    {
        if (b)
        {
            Time.timeScale = 0;
            PauseSound();

        }
    }

    private void OnInLevel(bool b)
    {
        playBtn.SetActive(b);
        if (b)
        {
            Time.timeScale = 1;
            NormalSound(); 
        }
    }
}
