// Stands in for UnityEngine.Audio.AudioMixer and AudioMixerSnapshot: exposed float parameters kept
// in a dictionary, and the snapshot last transitioned to (extra `currentSnapshot`). Nothing is
// mixed; transitions are immediate; any parameter name counts as exposed.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        [System.NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [System.NonSerialized] readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();

        /// <summary>Extra: the snapshot last made current by TransitionTo (null at first).</summary>
        public AudioMixerSnapshot currentSnapshot { get; internal set; }

        public bool SetFloat(string name, float value)
        {
            floats[name] = value;
            return true;
        }

        /// <summary>False, with 0, for a parameter never set.</summary>
        public bool GetFloat(string name, out float value) => floats.TryGetValue(name, out value);

        /// <summary>The snapshot of that name; this stand-in makes it on first request.</summary>
        public AudioMixerSnapshot FindSnapshot(string name)
        {
            if (!snapshots.TryGetValue(name, out var s))
            {
                s = new AudioMixerSnapshot { name = name, audioMixer = this };
                snapshots[name] = s;
            }
            return s;
        }
    }

    public class AudioMixerSnapshot : Object
    {
        /// <summary>Settable (extra) so the host can tie a snapshot to its mixer.</summary>
        public AudioMixer audioMixer { get; set; }

        /// <summary>Makes this the mixer's current snapshot at once; the time is ignored.</summary>
        public void TransitionTo(float timeToReach)
        {
            if (audioMixer != null) audioMixer.currentSnapshot = this;
        }
    }
}
