// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: access to the owning GameObject and its
// components, enabled (OnEnable/OnDisable through EngineLoop), coroutines (run by EngineLoop each frame).
// Does not do: Invoke/InvokeRepeating, BroadcastMessage, runInEditMode, useGUILayout.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;
        // lifecycle state kept by EngineLoop
        internal bool m_awoken, m_awakeRunning, m_enabledState, m_started;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.m_transform;

        internal override string GetName() => m_gameObject is null ? "" : m_gameObject.name;
        internal override void SetName(string value) { if (!(m_gameObject is null)) m_gameObject.name = value; }

        /// <summary>
        /// Only these lookups exist here; Unity's Component also has GetComponents,
        /// TryGetComponent, CompareTag and SendMessage.
        /// </summary>
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>(false);
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                EngineLoop.RefreshComponent(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Only the IEnumerator overload exists here; Unity also starts coroutines by method name
        /// and has StopCoroutine and StopAllCoroutines.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (m_destroyed || m_gameObject is null || !m_gameObject.activeInHierarchy || EngineLoop.IsAsset(m_gameObject))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine);
        }
    }
}
