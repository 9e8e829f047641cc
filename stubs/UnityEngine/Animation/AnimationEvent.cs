// Stands in for UnityEngine.AnimationEvent as the Animator stand-in's host table uses it: a method
// name sent by SendMessage to the Animator's GameObject at `time` seconds into the state, with an
// optional float parameter. No string, int or object reference parameter, no clip.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationEvent
    {
        public string functionName;
        public float time;
        public float floatParameter;

        /// <summary>The argument sent: a non-zero float, else none.</summary>
        internal object Argument()
        {
            if (floatParameter != 0f) return floatParameter;
            return null;
        }
    }
}
