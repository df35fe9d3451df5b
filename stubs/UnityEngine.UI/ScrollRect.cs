// Stand-in for Unity's UI (uGUI): ScrollRect. Keeps the scroll position as normalized values
// (0 = left/bottom, 1 = right/top), moves the content to match when it is larger than the
// viewport, and raises onValueChanged when the position changes.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>A scrolling view over a content rect.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        /// <summary>The event a change of position raises, with the normalized position.</summary>
        [System.Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;

        /// <summary>The rect that scrolls. On a placeholder object (a prefab that is not written)
        /// it is the child Viewport/Content, as a scroll view made for the code would hold.</summary>
        public RectTransform content
        {
            get
            {
                if (m_Content == null && gameObject.isPlaceholder)
                    m_Content = transform.Find("Viewport/Content") as RectTransform;
                return m_Content;
            }
            set => m_Content = value;
        }

        /// <summary>The visible window; the ScrollRect's own rect when unset. On a placeholder
        /// object it is the child Viewport.</summary>
        public RectTransform viewport
        {
            get
            {
                if (m_Viewport == null && gameObject.isPlaceholder)
                    m_Viewport = transform.Find("Viewport") as RectTransform;
                return m_Viewport;
            }
            set => m_Viewport = value;
        }

        /// <summary>Whether the view scrolls vertically.</summary>
        public bool vertical { get; set; } = true;

        /// <summary>Listeners run with the normalized position whenever it changes.</summary>
        public ScrollRectEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        /// <summary>Horizontal position: 0 shows the left end, 1 the right end.</summary>
        public float horizontalNormalizedPosition
        {
            get => m_NormalizedPosition.x;
            set => SetPosition(new Vector2(value, m_NormalizedPosition.y));
        }

        /// <summary>Vertical position: 1 shows the top, 0 the bottom.</summary>
        public float verticalNormalizedPosition
        {
            get => m_NormalizedPosition.y;
            set => SetPosition(new Vector2(m_NormalizedPosition.x, value));
        }

        private void SetPosition(Vector2 pos)
        {
            pos.x = Mathf.Clamp01(pos.x);
            pos.y = Mathf.Clamp01(pos.y);
            if (pos == m_NormalizedPosition)
                return;
            m_NormalizedPosition = pos;
            MoveContent();
            m_OnValueChanged.Invoke(pos);
        }

        /// <summary>Places the content so the stored position shows, along each axis where the
        /// content is larger than the window.</summary>
        private void MoveContent()
        {
            RectTransform c = content;
            if (c == null)
                return;
            RectTransform view = viewport != null ? viewport : transform as RectTransform;
            if (view == null)
                return;
            Vector2 hidden = c.rect.size - view.rect.size;
            Vector2 p = c.anchoredPosition;
            if (hidden.x > 0f)
                p.x = -hidden.x * m_NormalizedPosition.x;
            if (hidden.y > 0f)
                p.y = hidden.y * (1f - m_NormalizedPosition.y);
            c.anchoredPosition = p;
        }
    }
}
