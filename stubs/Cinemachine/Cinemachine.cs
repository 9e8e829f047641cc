// Stand-in for Cinemachine 2.x: CinemachineVirtualCamera (Follow, m_Lens.OrthographicSize,
// GetCinemachineComponent), CinemachineBasicMultiChannelPerlin (m_NoiseProfile) and NoiseSettings
// (PositionNoise[i].X/Y.Amplitude/Frequency, fields assignable in place). Plain records of state:
// no camera is driven, followed, blended or shaken.
using System;
using UnityEngine;

namespace Cinemachine
{
    [Serializable]
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform m_Follow;
        public LensSettings m_Lens;

        public Transform Follow
        {
            get { return m_Follow; }
            set { m_Follow = value; }
        }

        /// <summary>The pipeline component of type T: here a component on this object or a child.</summary>
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            return GetComponentInChildren<T>();
        }
    }

    public abstract class CinemachineComponentBase : MonoBehaviour
    {
    }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public NoiseSettings m_NoiseProfile;
    }

    public class NoiseSettings : ScriptableObject
    {
        [Serializable]
        public struct NoiseParams
        {
            public float Frequency;
            public float Amplitude;
        }

        [Serializable]
        public struct TransformNoiseParams
        {
            public NoiseParams X;
            public NoiseParams Y;
        }

        public TransformNoiseParams[] PositionNoise = new TransformNoiseParams[0];
    }
}
