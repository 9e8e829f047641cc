/*
 * Sound player reached through a static Instance that each Awake overwrites.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public AudioSource audioSource;
    public AudioClip explodeClip;

    private void Awake()
    {
        Instance = this;
    }

    public void PlayAudioClip(AudioClip audioClip)
    {
        // Plays nothing when there is no source or when this object is inactive.
        if (audioSource != null && this.gameObject.activeSelf)
        {
            audioSource.PlayOneShot(audioClip);
        }
    }


    public void PlayExplode()
    {
        PlayAudioClip(explodeClip);
    }
}
