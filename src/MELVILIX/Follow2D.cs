/*
 * Keeps a UI element on another by copying the target's anchoredPosition into its own
 * RectTransform every frame; with no target set, its position is left alone.
 */
using System.Collections.Concurrent;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using LitJson;
using System.Security.Cryptography;
using UnityEngine.UI;

namespace MELVILIX
{
    public class Follow2D : DYBaseResUI
    {
        public RectTransform targetRtf;
        private RectTransform selfRtf;

        void Start()
        {
            selfRtf = this.rectTransform();
        }

        void Update()
        {
            if(targetRtf != null)
            {
                selfRtf.anchoredPosition = targetRtf.anchoredPosition;
            }
        }
    }
}
