// Stand-in for Unity's UI (uGUI): the click routing of the EventSystem, for the start program's
// `click PATH` and for tests. A click on an object goes where a player's tap on it would go:
// press and release to the nearest object (itself or an ancestor) that handles pointer-down
// (else clicks), and the click to that object when it also handles clicks. A Button there
// runs onClick if it is interactable; a Toggle flips; other handlers get
// OnPointerDown/OnPointerUp/OnPointerClick.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Sends a player's click to an object as the EventSystem would.</summary>
    public static class ClickDispatcher
    {
        /// <summary>Clicks the object. Returns false when it is inactive or nothing on it or above
        /// it takes a press or a click.</summary>
        public static bool Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy)
                return false;

            var press = ExecuteEvents.GetEventHandler<IPointerDownHandler>(target);
            if (press == null)
                press = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            if (press == null)
                return false;

            var data = new PointerEventData(EventSystem.current)
            {
                button = PointerEventData.InputButton.Left,
                pointerEnter = target,
                rawPointerPress = target,
                eligibleForClick = true,
                clickCount = 1,
                clickTime = Time.unscaledTime,
            };
            data.pointerPress = press;
            ExecuteEvents.Execute(press, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(press, data, ExecuteEvents.pointerUpHandler);
            if (target.activeInHierarchy && ExecuteEvents.GetEventHandler<IPointerClickHandler>(target) == press)
            {
                data.pointerClick = press;
                ExecuteEvents.Execute(press, data, ExecuteEvents.pointerClickHandler);
            }
            data.eligibleForClick = false;
            data.pointerPress = null;
            return true;
        }
    }
}
