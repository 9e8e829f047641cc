// Stands in for UnityEngine.UI.Selectable, Button, Toggle and Slider: the onClick /
// onValueChanged events, Toggle.isOn and Slider.value (clamped to minValue..maxValue, rounded
// when wholeNumbers) firing onValueChanged when they change. No pointer, navigation, transitions or
// graphics: the host raises a click with onClick.Invoke().
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Toggle and Slider raise onValueChanged only when a set changes the stored value; Slider's
    /// min, max and wholeNumbers setters re-run the clamp-and-round step, so moving a bound can
    /// shift the value and fire the event too.
    /// </summary>
    public class Selectable : MonoBehaviour
    {
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        [NonSerialized] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => m_OnClick;
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [NonSerialized] ToggleEvent m_OnValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn = true;

        public ToggleEvent onValueChanged => m_OnValueChanged;

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        [NonSerialized] SliderEvent m_OnValueChanged = new SliderEvent();
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] float m_Value;

        public SliderEvent onValueChanged => m_OnValueChanged;

        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value); } }

        public virtual float value
        {
            get => m_Value;
            set => Set(value);
        }

        void Set(float input)
        {
            float v = Math.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers) v = MathF.Round(v);
            if (v == m_Value) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }
}
