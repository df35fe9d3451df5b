/*
 * Builds a row of item toggles from an array of item ids and keeps only the chosen one raised.
 * InitEquipToggle creates one toggle per id from a pooled template and selects the first. It gives
 * each toggle UpdateSelect as its callback, so selecting one lowers all the others. The nested
 * container class pools instances: GetInstance reuses a queued instance or clones the template.
 * The CacheInstance methods hide and queue instances for reuse, while ReleaseList destroys the
 * ones handed out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using MELVILIX;
using MELVILIX.DataMgr;


namespace MELVILIX
{
    public class EquipToggle : DYBaseResUI
    {
        List<EquipToggle_toogle> m_Toggles;
        //选中装备袋子
        [SerializeField]
        private RectTransform_Container m_selectNode;
        [SerializeField]
        private RectTransform_EquipToggle_toogle_Container m_toogle;
        public RectTransform_Container selectNode => m_selectNode;

        public RectTransform_EquipToggle_toogle_Container toogle => m_toogle;

        public void InitEquipToggle(EquipmentDetailUI equipmentDetailUI, int[] ItemIds)
        {
            // A new list on each call, so UpdateSelect only reaches toggles created by this call.
            m_Toggles = new List<EquipToggle_toogle>();
            InitToggleNode(ItemIds, equipmentDetailUI);
            // An empty id array leaves nothing selected and avoids indexing an empty list.
            if (m_Toggles.Count > 0)
            {
                // Selecting the first toggle also runs its callback, so every other toggle is
                // lowered.
                m_Toggles[0].SelcetUI();
            }
            ChangeLanguage();
        }

        private void InitToggleNode(int[] ItemIds, EquipmentDetailUI equipmentDetailUI)
        {
            for (int i = 0; i < ItemIds.Length; i++)
            {
                var toggle = m_toogle.GetInstance();
                toggle.Init(ItemIds[i], equipmentDetailUI, UpdateSelect);
                // GetInstance puts each new toggle right after the template, which alone would
                // reverse the order. Moving each one to last keeps the id order, so ids [5, 8, 9]
                // end up as 5, 8, 9 at the end of the parent.
                toggle.transform.SetAsLastSibling();
                m_Toggles.Add(toggle);
            }

        }

        /// <summary>
        /// Compares by reference and leaves the chosen toggle alone, because it has already raised
        /// itself.
        /// </summary>
        private void UpdateSelect(EquipToggle_toogle equipToggle_Toogle)
        {
            foreach (var item in m_Toggles)
            {
                if (item != equipToggle_Toogle)
                {
                    item.CancelSelcetUI();
                }
            }
        }

        /// <summary>
        /// Holds the template toggle and a pool of its clones. mCachedInstances is the idle queue,
        /// created on the first CacheInstance. mCachedList records every instance given out since
        /// the last CacheInstanceList() or ReleaseList.
        /// </summary>
        [Serializable]
        public class RectTransform_EquipToggle_toogle_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private EquipToggle_toogle m_toogle;
            public GameObject gameObject => m_GameObject;

            public RectTransform rectTransform => m_rectTransform;

            public EquipToggle_toogle toogle => m_toogle;

            private Queue<EquipToggle_toogle> mCachedInstances;

            List<EquipToggle_toogle> mCachedList = new List<EquipToggle_toogle>();

            public EquipToggle_toogle GetInstance(bool ignoreSibling = false)
            {
                EquipToggle_toogle instance = null;
                if (mCachedInstances != null)
                {
                    // Skips queued entries that compare equal to null until a live one is found or
                    // the queue is empty.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                        instance = mCachedInstances.Dequeue();
                }

                if (instance == null || instance.Equals(null))
                {
                    // Only fresh clones run InternalInit; reused instances skip it.
                    instance = GameObject.Instantiate(m_toogle);
                    instance.InternalInit();
                }

                // Copies the template's parent and local transform so a clone appears where the
                // template sits.
                var _Source = m_toogle.transform;
                var _Instance = instance.transform;
                _Instance.SetParent(_Source.parent);
                _Instance.localPosition = _Source.localPosition;
                _Instance.localRotation = _Source.localRotation;
                _Instance.localScale = _Source.localScale;
                if (!ignoreSibling)
                {
                    _Instance.SetSiblingIndex(_Source.GetSiblingIndex() + 1);
                }
                else
                {
                    _Instance.SetAsLastSibling();
                }
                _Instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }

            /// <summary>
            /// Returns false for a null or already queued instance, so one instance is never queued
            /// twice. Otherwise it hides the instance, queues it and returns true.
            /// </summary>
            public bool CacheInstance(EquipToggle_toogle instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;
                if (mCachedInstances == null)
                    mCachedInstances = new Queue<EquipToggle_toogle>();
                if (mCachedInstances.Contains(instance))
                    return false;
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Also hides the template's own object, then queues each listed instance and empties
            /// the caller's list.
            /// </summary>
            public void CacheInstanceList(List<EquipToggle_toogle> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var assetItem in instanceList)
                    CacheInstance(assetItem);
                instanceList.Clear();
            }

            /// <summary>
            /// Returns every instance given out by GetInstance to the queue, hides the template,
            /// and starts a new record.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var assetItem in mCachedList)
                    CacheInstance(assetItem);
                mCachedList.Clear();
            }

            /// <summary>
            /// Calls InternalRelease on each recorded instance and destroys its object. Instances
            /// already sitting in the queue are not touched.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var assetItem in mCachedList)
                {
                    if (assetItem != null)
                    {
                        assetItem.InternalRelease();
                        GameObject.Destroy(assetItem.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }



    }
}
