/*
 * Holds a UI RectTransform together with a caller-supplied bool-returning callback.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class LeftItemUi
    {
        public RectTransform UiItem;
        public Func<bool> IsRedFun;
    }
}
