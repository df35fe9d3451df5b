using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace MELVILIX
{
    /// <summary>
    /// Press-and-hold on a UI element. OnPointDown and OnPointUp report the press and the release.
    /// PressAction runs once at the press and, while the press is held, again every
    /// m_RepeatInterval seconds after m_RepeatDelay. The callbacks are assigned, not added.
    /// </summary>
    public class ButtonOnPressed : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public Action OnPointDown;
        public Action OnPointUp;
        public Action PressAction;

        [SerializeField]
        private float m_RepeatDelay = 0.5f;
        [SerializeField]
        private float m_RepeatInterval = 0.1f;

        private bool m_Pressed;
        private float m_NextPressTime;

        public void OnPointerDown(PointerEventData eventData)
        {
            m_Pressed = true;
            // Unscaled time, so holding still repeats while the game is paused.
            m_NextPressTime = Time.unscaledTime + m_RepeatDelay;
            OnPointDown?.Invoke();
            PressAction?.Invoke();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            m_Pressed = false;
            OnPointUp?.Invoke();
        }

        private void Update()
        {
            if (!m_Pressed || PressAction == null)
            {
                return;
            }
            if (Time.unscaledTime >= m_NextPressTime)
            {
                m_NextPressTime = Time.unscaledTime + m_RepeatInterval;
                PressAction();
            }
        }

        private void OnDisable()
        {
            // A hidden button cannot receive its release, so the hold ends here.
            m_Pressed = false;
        }
    }
}
