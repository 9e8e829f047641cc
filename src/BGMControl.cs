/*
 * Only exposes the AudioSource used for background music.
 */
using UnityEngine;
using UniRx;
using MyGameFrameWork;

public class BGMControl : MonoBehaviour
{
    public AudioSource BgmAudioSource;
}
