/*
 * Holds the clips a box plays on a successful open, a failed open and a reset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BoxAudioCfg", menuName = "Data/BoxAudioCfg", order = 0)]
public class BoxAudioCfg : ScriptableObject
{
    public AudioClip openedAudioClip;
    public AudioClip failedAudioClip;
    public AudioClip resetAudioClip;
}
