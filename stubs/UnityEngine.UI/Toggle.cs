// Stand-in for Unity's UI (uGUI): Toggle. Keeps isOn and raises onValueChanged when it
// changes; a click flips it.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>An on/off switch.</summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        /// <summary>The event a change of isOn raises, with the new value.</summary>
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool m_IsOn;

        /// <summary>Listeners run with the new value whenever isOn changes.</summary>
        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>Whether the toggle is on. Setting a new value raises onValueChanged.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>A left click flips the toggle when it can be pressed.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left)
                return;
            if (!CanBePressed)
                return;
            isOn = !m_IsOn;
        }
    }
}
