using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace MELVILIX
{
    /// <summary>
    /// On a full-screen mask: a click on the mask also reaches the first clickable object under
    /// it, so closing a list by tapping outside does not swallow the tap. IgnoreObj (and its
    /// children) never gets the passed click, e.g. the button that toggles the list itself.
    /// </summary>
    public class ClickEventPass : MonoBehaviour, IPointerClickHandler
    {
        public GameObject IgnoreObj;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (EventSystem.current == null)
            {
                return;
            }
            var results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);
            foreach (var result in results)
            {
                GameObject go = result.gameObject;
                if (go == null || go == gameObject || go.transform.IsChildOf(transform))
                {
                    continue;
                }
                if (IgnoreObj != null && (go == IgnoreObj || go.transform.IsChildOf(IgnoreObj.transform)))
                {
                    continue;
                }
                if (ExecuteEvents.ExecuteHierarchy(go, eventData, ExecuteEvents.pointerClickHandler) != null)
                {
                    break;
                }
            }
        }
    }
}
