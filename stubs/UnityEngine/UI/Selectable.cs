// Stand-in for the Unity engine (UnityEngine.UI): plain headless version, no rendering.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        public bool IsInteractable()
        {
            if (!interactable || !isActiveAndEnabled) return false;
            foreach (CanvasGroup group in GetComponentsInParent<CanvasGroup>())
                if (!group.interactable) return false;
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        /// <summary>
        /// Any pointer button clicks in this stub, unlike Unity's Button, which reacts only to the
        /// left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// Any pointer button flips the toggle in this stub, whereas Unity's Toggle reacts only to
        /// the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable()) isOn = !isOn;
        }
    }

    public class Switch : Toggle { }

    public class Slider : Selectable
    {
        float min, max = 1f, current;

        public RectTransform fillRect { get; set; }
        public float minValue { get { return min; } set { min = value; this.value = current; } }
        public float maxValue { get { return max; } set { max = value; this.value = current; } }
        public float value { get { return current; } set { current = Mathf.Clamp(value, min, max); } }
    }

    public class LayoutElement : MonoBehaviour
    {
        public float minHeight { get; set; }
    }
}
