// Stands in for UnityEngine.Playables.PlayableAsset, PlayableBinding and PlayableDirector: an asset
// with a duration and named outputs (both settable by the host: extras `duration` setter and
// `bindings`), and a director that records the asset it was told to play, its state and the
// generic bindings set on it. No graph is built, no time advances, no track runs.
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public struct PlayableBinding
    {
        public string streamName { get; set; }
        public Object sourceObject { get; set; }
    }

    public class PlayableAsset : ScriptableObject
    {
        double m_Duration;
        /// <summary>Extra: the host fills this with the asset's outputs.</summary>
        public List<PlayableBinding> bindings = new List<PlayableBinding>();

        public virtual double duration { get => m_Duration; set => m_Duration = value; }
        public virtual IEnumerable<PlayableBinding> outputs => bindings;
    }

    public enum PlayState { Paused, Playing }

    public class PlayableDirector : Behaviour
    {
        public PlayableAsset playableAsset;
        [System.NonSerialized] PlayState m_State = PlayState.Paused;
        [System.NonSerialized] readonly List<KeyValuePair<Object, Object>> genericBindings = new List<KeyValuePair<Object, Object>>();

        public PlayState state => m_State;

        public void Play()
        {
            m_State = PlayState.Playing;
        }

        public void Play(PlayableAsset asset)
        {
            playableAsset = asset;
            Play();
        }

        public void SetGenericBinding(Object key, Object value)
        {
            for (int i = 0; i < genericBindings.Count; i++)
                if (ReferenceEquals(genericBindings[i].Key, key)) { genericBindings[i] = new KeyValuePair<Object, Object>(key, value); return; }
            genericBindings.Add(new KeyValuePair<Object, Object>(key, value));
        }
    }
}
