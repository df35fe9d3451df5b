// Stand-in for Unity's UI (uGUI): Selectable and Button. A Button runs its onClick
// listeners when clicked (see ClickDispatcher) while it is interactable and active.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of the controls a player can press.</summary>
    public class Selectable : UIBehaviour
    {
        /// <summary>How the control shows its state changes.</summary>
        public enum Transition
        {
            None,
            ColorTint,
        }

        private bool m_Interactable = true;

        /// <summary>Whether the control reacts to the player.</summary>
        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        /// <summary>How the control shows its state changes.</summary>
        public Transition transition { get; set; } = Transition.ColorTint;

        /// <summary>True when the control would take a press now: interactable, enabled, active,
        /// and no enclosing CanvasGroup forbids interaction.</summary>
        internal bool IsInteractable()
        {
            if (!m_Interactable)
                return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled)
                        continue;
                    if (!group.interactable)
                        return false;
                    if (group.ignoreParentGroups)
                        return true;
                }
            }
            return true;
        }

        internal bool CanBePressed => isActiveAndEnabled && IsInteractable();
    }

    /// <summary>A push button.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        /// <summary>The event a click raises.</summary>
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        /// <summary>Listeners run when the button is clicked.</summary>
        public ButtonClickedEvent onClick
        {
            get => m_OnClick;
            set => m_OnClick = value;
        }

        /// <summary>A left click runs onClick if the button can be pressed.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left)
                return;
            if (!CanBePressed)
                return;
            m_OnClick.Invoke();
        }
    }
}
