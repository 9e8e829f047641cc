/*
 * Picks one entry at random with probability proportional to its weight, then plays that entry's
 * clip at its volume on the given AudioSource.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioCfgWeight
{
    public AudioClip clip;
    public int weight;
    public float volume;
}

[CreateAssetMenu(menuName = "Data/AudioWithVolume")]
public class AudioClipVolume : ScriptableObject
{
    public AudioCfgWeight[] clips;

    public void Play(AudioSource source) {
        var clip = GetRandomItem();
        source.clip = clip.clip;
        source.volume = clip.volume;
        source.Play();
	}

    public AudioCfgWeight GetRandomItem()
    {
        int total = 0;
        for (int i = 0; i < clips.Length; i++)
        {
            total += clips[i].weight;
        }
        // Example: weights 1 and 3 give a total of 4, so index 0 selects the first entry and 1 to
        // 3 select the second.
        int index = UnityEngine.Random.Range(0, total);
        int total2 = 0;
        for (int i = 0; i < clips.Length; i++)
        {
            total2 += clips[i].weight;
            if (index < total2)
            {
                return clips[i];
            }
        }
        // Reached when every weight is zero, because index is then 0 and never below a running
        // total of 0.
        return clips[0];
    }
}
