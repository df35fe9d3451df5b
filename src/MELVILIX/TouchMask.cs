using UnityEngine;
using UnityEngine.EventSystems;

namespace MELVILIX
{
    /// <summary>
    /// Full-screen blocker behind a window's content. A window that closes on an empty touch
    /// registers through AddCloseListener, and a click on the mask then closes it. The global
    /// mask on the top canvas is counted by references: it is shown while at least one holder
    /// has added it.
    /// </summary>
    public class TouchMask : MonoBehaviour, IPointerClickHandler
    {
        private int m_RefCount = 0;
        private DYBaseUI m_CloseUi;

        public void AddCloseListener<T>(string uiName, T ui) where T : DYBaseUI
        {
            m_CloseUi = ui;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (m_CloseUi != null)
            {
                m_CloseUi.TouchClose();
            }
        }

        public void AddRef()
        {
            m_RefCount++;
            gameObject.SetActive(true);
        }

        public void RemoveRef()
        {
            m_RefCount--;
            if (m_RefCount <= 0)
            {
                m_RefCount = 0;
                gameObject.SetActive(false);
            }
        }

        public void ClearRef()
        {
            m_RefCount = 0;
            gameObject.SetActive(false);
        }
    }
}
