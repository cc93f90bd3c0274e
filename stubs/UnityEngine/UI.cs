// Stand-in of the Unity engine: UnityEngine.UI. Nothing is drawn; the components hold their values,
// and Slider and Toggle raise onValueChanged when their value changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Image : Graphic
    {
        float fill = 1f;

        public Sprite sprite { get; set; }

        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        float min;
        float max = 1f;
        float current;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>Setting it keeps the value inside the range, so the value may change and raise onValueChanged.</summary>
        public float minValue
        {
            get => min;
            set
            {
                min = value;
                this.value = current;
            }
        }

        /// <summary>Setting it keeps the value inside the range, so the value may change and raise onValueChanged.</summary>
        public float maxValue
        {
            get => max;
            set
            {
                max = value;
                this.value = current;
            }
        }

        /// <summary>Clamped to minValue..maxValue; a change raises onValueChanged.</summary>
        public float value
        {
            get => current;
            set
            {
                float clamped = Mathf.Clamp(value, min, max);
                if (clamped == current)
                    return;
                current = clamped;
                onValueChanged.Invoke(current);
            }
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool on;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        /// <summary>A change raises onValueChanged.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (value == on)
                    return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }

        public void SetIsOnWithoutNotify(bool value) => on = value;
    }
}
