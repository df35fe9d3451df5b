/*
 * Exposes a weapon entry's icon, rank and level containers together with a star container that
 * pools copies of a template star. GetInstance reuses a cached star or clones the template, then
 * places it under the template's parent with the template's local transform. CacheInstance and
 * CacheInstanceList hide stars and queue them for reuse. The template itself is never returned or
 * cached by these methods.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class WeaponResetUI_weapon : DYBaseResUI
    {

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_wpIcon;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_wpRank;

        // Element
        [SerializeField]
        private RectTransform_Text_Container m_wpLv;

        // Element
        [SerializeField]
        private RectTransform_WeaponResetUI_weapon_star_Container m_star;



        /// <summary>
        /// Holds the star template m_star, its GameObject and RectTransform, and a queue of hidden
        /// star copies waiting for reuse.
        /// </summary>
        [System.Serializable]
        public class RectTransform_WeaponResetUI_weapon_star_Container
        {
            [SerializeField]
            private GameObject m_GameObject;

            [SerializeField]
            private RectTransform m_rectTransform;

            [SerializeField]
            private WeaponResetUI_weapon_star m_star;


            /// <summary>
            /// Created on the first CacheInstance call and left null until then. Entries are stars
            /// deactivated by CacheInstance.
            /// </summary>
            private Queue<WeaponResetUI_weapon_star> mCachedInstances;

            public GameObject gameObject
            {
                get
                {
                    return m_GameObject;
                }
            }

            public RectTransform rectTransform
            {
                get
                {
                    return m_rectTransform;
                }
            }

            public WeaponResetUI_weapon_star star
            {
                get
                {
                    return m_star;
                }
            }

            public WeaponResetUI_weapon_star GetInstance(bool ignoreSibling = false)
            {
                WeaponResetUI_weapon_star instance = null;
                if (mCachedInstances != null)
                {
                    // UnityEngine.Object overrides Equals, so instance.Equals(null) is true for a
                    // star that has been destroyed. Destroyed entries are dequeued and discarded
                    // until a live one turns up or the queue is empty.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null || instance.Equals(null))
                {
                    // A fresh clone of the template is made only when no live cached star is left.
                    instance = UnityEngine.Object.Instantiate(m_star);
                }
                // Reused stars come back still inactive, because GetInstance never calls
                // SetActive. The caller has to activate them.
                Transform taregtTran = m_star.transform;
                Transform instanceTran = instance.transform;
                instanceTran.SetParent(taregtTran.parent);
                instanceTran.localPosition = taregtTran.localPosition;
                instanceTran.localRotation = taregtTran.localRotation;
                instanceTran.localScale = taregtTran.localScale;
                // With the default, each instance goes directly after the template. For a template
                // at index 2, three calls place A, then B, then C at index 3, which gives the
                // order template, C, B, A. Passing ignoreSibling appends to the end, so the order
                // matches the call order.
                if(!ignoreSibling)
                {
                    instanceTran.SetSiblingIndex(taregtTran.GetSiblingIndex() + 1);
                }
                else
                {
                    instanceTran.SetAsLastSibling();
                }
                return instance;
            }

            public bool CacheInstance(WeaponResetUI_weapon_star instance)
            {
                // Null or destroyed stars are rejected with false and not queued.
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<WeaponResetUI_weapon_star>();
                }

                // A star already in the queue is not added again, so one object cannot be handed
                // out twice by later GetInstance calls. Contains scans the whole queue.
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Also hides the container's own GameObject. GetInstance does not reactivate it, so
            /// the caller must show it again before reusing stars.
            /// </summary>
            public void CacheInstanceList(List<WeaponResetUI_weapon_star> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                // The caller's list is emptied even for entries CacheInstance rejected, so it no
                // longer holds the pooled stars.
                instanceList.Clear();
            }
        }

        public RectTransform_Image_Container wpIcon
        {
            get
            {
                return m_wpIcon;
            }
        }

        public RectTransform_Image_Container wpRank
        {
            get
            {
                return m_wpRank;
            }
        }

        public RectTransform_Text_Container wpLv
        {
            get
            {
                return m_wpLv;
            }
        }

        public RectTransform_WeaponResetUI_weapon_star_Container star
        {
            get
            {
                return m_star;
            }
        }
    }
}
