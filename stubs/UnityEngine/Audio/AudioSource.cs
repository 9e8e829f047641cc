// Stands in for UnityEngine.AudioSource: records what it was asked to play. Extra `lastPlayed` is
// the clip of the last Play/PlayOneShot, for the host to print. Nothing is heard or mixed; it
// prints nothing. isPlaying is true after Play until the clip's length has passed in
// unscaled time (always while loop is on). As in Unity, a disabled source or inactive object plays
// nothing.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        /// <summary>Extra: the clip most recently played by Play or PlayOneShot.</summary>
        [System.NonSerialized] public AudioClip lastPlayed;

        [System.NonSerialized] bool playing;
        [System.NonSerialized] float startTime;

        bool CanPlay => enabled && gameObject != null && gameObject.activeInHierarchy;

        public bool isPlaying => playing && clip != null && (loop || Time.unscaledTime - startTime < clip.length);

        public void Play()
        {
            if (!CanPlay) return;
            playing = true;
            startTime = Time.unscaledTime;
            if (clip != null) lastPlayed = clip;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (!CanPlay || clip == null) return;
            lastPlayed = clip;
        }
    }
}
