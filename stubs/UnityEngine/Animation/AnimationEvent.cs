// Stands in for UnityEngine.AnimationEvent as the Animator stand-in's host table uses it: a method
// name sent by SendMessage to the Animator's GameObject at `time` seconds into the state, with at
// most one parameter. No objectReferenceParameter, no clip.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationEvent
    {
        public string functionName;
        public float time;
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;

        /// <summary>The argument sent: a non-empty string, else a non-zero float, else a non-zero int, else none.</summary>
        internal object Argument()
        {
            if (!string.IsNullOrEmpty(stringParameter)) return stringParameter;
            if (floatParameter != 0f) return floatParameter;
            if (intParameter != 0) return intParameter;
            return null;
        }
    }
}
