/*
 * Shows a long data list in a Unity ScrollRect while keeping views only for the visible rows plus
 * two, reusing them as the list scrolls. Init measures the row step, the items per row and the
 * rows to keep. UpdateList sizes the content for all data, binds one view per slot, and lets the
 * layout group place them for one frame before DisableLayout turns it off. Scrolling then moves
 * whole rows of views across the window and rebinds them, using _viewList as a ring indexed by
 * row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MELVILIX;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class VirtualList
    {
        private readonly List<IVirtualElementView> _viewList = new List<IVirtualElementView>();

        public List<IVirtualElementView> ViewList
        {
            get { return _viewList; }
        }

        private ScrollRect _scroll;

        private LayoutGroup _listLayout;

        private List<IVirtualElementData> _dataList = new List<IVirtualElementData>();

        private Vector2 _elementSize;

        private Vector2 _spacing;

        private int _constraint;

        private int _viewLine;

        private Func<IVirtualElementView> _instanceAction;

        /// <summary>
        /// Data row shown by the top row of views. The view slot for data row r, column i is (r *
        /// _constraint + i) % (_constraint * _viewLine).
        /// </summary>
        private int _lineIndex;

        /// <summary>
        /// Must run before the other methods. GetElementSize comes first because it sets _spacing
        /// and the later measurements divide by _elementSize. A ContentSizeFitter is turned off
        /// because UpdateList sets the content height itself.
        /// </summary>
        public void Init(RectTransform rect, Func<IVirtualElementView> instanceAction)
        {
            _instanceAction = instanceAction;
            _scroll = rect.GetComponentInParent<ScrollRect>();
            _scroll.verticalNormalizedPosition = 1;
            _listLayout = rect.GetComponentInParent<LayoutGroup>();
            _elementSize = GetElementSize();
            _constraint = GetConstraint();
            // For a 450-high view and 110-high rows, GetViewLine gives floor(4.09) + 1 = 5, so 7
            // rows of views are kept.
            _viewLine = GetViewLine() + 2;
            _scroll.onValueChanged.AddListener(OnScrollChange);
            ContentSizeFitter contentSizeFitter = _listLayout.GetComponent<ContentSizeFitter>();
            if (contentSizeFitter != null)
            {
                Debug.LogWarning("ContentSizeFitter is deprecated in circulate list");
                contentSizeFitter.enabled = false;
            }

            if (_scroll.viewport == null)
            {
                Debug.LogError("_scroll.viewport is null");
            }
            if (_scroll.viewport != null && _scroll.viewport.pivot != Vector2.up)
            {
                Debug.LogWarning("_scroll.viewport error. must be in Vector2.up");
            }
        }

        /// <summary>
        /// Empties both lists only; the views and the scroll listener stay as they are.
        /// </summary>
        public void Release()
        {
            _dataList.Clear();
            _viewList.Clear();
        }

        /// <summary>
        /// The step is cell size plus spacing, for example 100 + 10 = 110. A non-grid layout uses a
        /// fixed 100 x 100, and _spacing stays zero.
        /// </summary>
        private Vector2 GetElementSize()
        {
            GridLayoutGroup gridLayoutGroup = _listLayout as GridLayoutGroup;
            if (gridLayoutGroup != null)
            {
                _spacing = gridLayoutGroup.spacing;
                return gridLayoutGroup.cellSize + gridLayoutGroup.spacing;
            }

            return new Vector2(100, 100);
        }


        /// <summary>
        /// A flexible grid filling horizontally fits floor(520 / 110) = 4 items per row in 520-wide
        /// content; a fixed constraint uses constraintCount. Results below 1 become 1, so GetHeight
        /// never divides by zero.
        /// </summary>
        private int GetConstraint()
        {
            int result = 1;
            GridLayoutGroup gridLayoutGroup = _listLayout as GridLayoutGroup;
            if (gridLayoutGroup != null)
            {
                if (gridLayoutGroup.constraint == GridLayoutGroup.Constraint.Flexible)
                {
                    if (gridLayoutGroup.startAxis == GridLayoutGroup.Axis.Horizontal)
                    {
                        result = Mathf.FloorToInt(_scroll.content.rect.size.x / _elementSize.x);
                    }
                    else
                    {
                        result = Mathf.FloorToInt(_scroll.content.rect.size.y / _elementSize.y);
                    }
                }
                else
                {
                    result = gridLayoutGroup.constraintCount;
                }
            }

            return Math.Max(1, result);
        }

        private int GetViewLine()
        {
            GridLayoutGroup gridLayoutGroup = _listLayout as GridLayoutGroup;
            if (gridLayoutGroup != null && gridLayoutGroup.startAxis == GridLayoutGroup.Axis.Horizontal)
            {
                return Mathf.FloorToInt(_scroll.rectTransform().rect.size.y / _elementSize.y) + 1;
            }

            return 1;
        }

        /// <summary>
        /// Row count rounded up: 10 items at 4 per row give 3 rows.
        /// </summary>
        private int GetHeight()
        {
            int constraint = GetConstraint();
            if (_dataList.Count % constraint != 0)
            {
                return _dataList.Count / constraint + 1;
            }

            return _dataList.Count / constraint;
        }

        /// <summary>
        /// Lets the layout group place the newly bound views once at the end of the frame, then
        /// switches it off so it stops moving views that recycling repositions by hand.
        /// </summary>
        private IEnumerator DisableLayout()
        {
            yield return new WaitForEndOfFrame();
            _listLayout.enabled = false;
        }

        private IEnumerator ScrollToDelay(int lineIndex)
        {
            yield return new WaitForEndOfFrame();
            for (int i = 0; i < lineIndex; i++)
            {
                UpdateNextConstraint();
            }

            RectTransform content = _scroll.content;
            Vector3 localPosition = content.localPosition;
            localPosition.y = _elementSize.y * lineIndex;
            content.localPosition = localPosition;
        }

        public void ClearElementData()
        {
            _dataList.Clear();
        }

        /// <summary>
        /// Only appends; nothing is redrawn until UpdateList runs. After UpdateList(list),
        /// _dataList is the caller's list, so this appends to that list.
        /// </summary>
        public void PushElementData(IVirtualElementData data)
        {
            _dataList.Add(data);
        }

        public void UpdateList()
        {
            UpdateList(_dataList);
        }

        /// <summary>
        /// Old views are hidden and dropped, so UpdateViewList asks the factory for new ones. The
        /// given list is kept by reference, not copied.
        /// </summary>
        public void UpdateList(List<IVirtualElementData> virtualElements)
        {
            foreach (IVirtualElementView virtualElement in _viewList)
            {
                virtualElement.SetElementActive(false);
            }

            _viewList.Clear();
            _scroll.verticalNormalizedPosition = 1;
            _listLayout.enabled = true;
            _listLayout.StartCoroutine(DisableLayout());
            _lineIndex = 0;
            _dataList = virtualElements;
            RectTransform rectTransform = _listLayout.rectTransform();
            // Rows times step, minus the trailing spacing, plus top padding: 3 rows of 110 with
            // spacing 10 and padding 5 give 325.
            float y = GetHeight() * _elementSize.y - _spacing.y + _listLayout.padding.top;
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, y);
            UpdateViewList();
        }

        /// <summary>
        /// With the layout already off, rows are recycled at once. Otherwise ScrollToDelay does the
        /// same work at the end of the frame. Each step advances one row from the current
        /// _lineIndex.
        /// </summary>
        public void ScrollToLine(int lineIndex)
        {
            if (!_listLayout.enabled)
            {
                for (int i = 0; i < lineIndex; i++)
                {
                    UpdateNextConstraint();
                }

                RectTransform content = _scroll.content;
                Vector3 localPosition = content.localPosition;
                localPosition.y = _elementSize.y * lineIndex + _listLayout.padding.top;
                content.localPosition = localPosition;
            }
            else
            {
                _scroll.StartCoroutine(ScrollToDelay(lineIndex));
            }
        }

        /// <summary>
        /// Binds the first _viewLine * _constraint slots to items from 0 onward, since _lineIndex
        /// is 0 after UpdateList, so slot n shows item n.
        /// </summary>
        private void UpdateViewList()
        {
            for (int line = 0; line < _viewLine; line++)
            {
                for (int constraint = 0; constraint < _constraint; constraint++)
                {
                    int num = line * _constraint + constraint;
                    UpdateConstraint(num, _lineIndex, num);
                }
            }
        }

        private void OnScrollChange(Vector2 contentPos)
        {
            // Works out the row the viewport top has reached, with a normalized y of 1 at the top.
            // At 0.5, with 2200 content, a 440 view and 110 rows, that gives floor(0.5 * 1760 /
            // 110) = 8.
            int num = Mathf.FloorToInt((1 - contentPos.y) * (_scroll.content.rect.size - _scroll.rectTransform().rect.size).y / _elementSize.y);
            // Moves as many rows as needed in one event, so a fast scroll is caught up at once.
            while (num > _lineIndex)
            {
                int before = _lineIndex;
                UpdateNextConstraint();
                // UpdateNextConstraint stops advancing at the data end, and returning here keeps
                // the loop from spinning.
                if (_lineIndex == before)
                {
                    return;
                }
            }

            while (num < _lineIndex && _lineIndex > 0)
            {
                UpdatePrevConstraint();
            }
        }

        private void UpdatePrevConstraint()
        {
            if (_lineIndex <= 0)
            {
                return;
            }

            Vector3 b = new Vector3(0f, _elementSize.y * _viewLine, 0f);
            for (int i = 0; i < _constraint; i++)
            {
                // The slots holding the bottom row move up and show row _lineIndex - 1. With 4 per
                // row, 7 rows and _lineIndex 3, they are (36 + i) % 28, which is slots 8 to 11.
                int num2 = ((_lineIndex - 1 + _viewLine) * _constraint + i) % (_constraint * _viewLine);
                _viewList[num2].GetElementTsf().localPosition += b;
                UpdateConstraint(num2, _lineIndex - 1, i);
            }

            _lineIndex--;
        }

        private void UpdateNextConstraint()
        {
            int height = GetHeight();
            // Advances only while _lineIndex <= rows - _viewLine + 1, so with 20 rows and 7 kept
            // it stops at 15. An unchanged _lineIndex tells OnScrollChange to stop.
            if (_lineIndex <= height - _viewLine + 1)
            {
                Vector3 b = new Vector3(0f, (0f - _elementSize.y) * _viewLine, 0f);
                for (int i = 0; i < _constraint; i++)
                {
                    // The top row's slots move down _viewLine rows to show row _lineIndex +
                    // _viewLine. At _lineIndex 3, that is slots 12 to 15 showing items 40 to 43.
                    int num2 = (_lineIndex * _constraint + i) % (_constraint * _viewLine);
                    _viewList[num2].GetElementTsf().localPosition += b;
                    UpdateConstraint(num2, _lineIndex + _viewLine, i);
                }

                _lineIndex++;
            }
        }

        /// <summary>
        /// Binds slot viewIndex to item lineIndex * _constraint + ii and hides the slot when the
        /// item is past the data end. A missing slot gets a factory view appended at the end of
        /// _viewList, so slots must be reached in ascending order, as UpdateViewList does.
        /// </summary>
        private void UpdateConstraint(int viewIndex, int lineIndex, int ii)
        {
            int index = lineIndex * _constraint + ii;
            if (index < _dataList.Count)
            {
                IVirtualElementData data = _dataList[index];
                if (viewIndex < _viewList.Count)
                {
                    _viewList[viewIndex].SetElementActive(true);
                    _viewList[viewIndex].UpdateElement(data);
                }
                else
                {
                    IVirtualElementView virtualElementView = _instanceAction.Invoke();
                    virtualElementView.GetElementTsf().localPosition = Vector3.zero;
                    _viewList.Add(virtualElementView);
                    virtualElementView.SetElementActive(true);
                    virtualElementView.UpdateElement(data);
                }
            }
            else if (viewIndex < _viewList.Count)
            {
                _viewList[viewIndex].SetElementActive(false);
            }
        }
    }
}
