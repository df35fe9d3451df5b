/*
 * Shows a list of version compensation rewards read from one general config entry whose contents
 * alternate item id and count. InitOnceInfo wires the buttons and calls UpdateUi, which hides the
 * AwardItem template and, for each pair, takes an instance from the template's container and fills
 * it. The container reuses cached instances or clones the template, and places each one under the
 * template's parent with the template's local transform. The claim button does not grant items
 * here; it calls the open main UI's UpdateBuChangContent, if there is one, and closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MELVILIX
{
    public class VersionRewardUI : DYBaseUI
    {
        #region 元素声明
        [SerializeField]private RectTransform_Button_Image_Container m_Close;
        
        [SerializeField]private RectTransform_Container m_Center;
        
        [SerializeField]private RectTransform_Container m_ScrollNode;
        
        [SerializeField]private RectTransform_Container m_Content;
        
        [SerializeField]private RectTransform_VersionRewardUI_AwardItem_Container m_AwardItem;
        
        [SerializeField]private RectTransform_Button_Image_Container m_claimBtn;
        #endregion 元素声明
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);

            ChangeLanguage();
        }
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            m_Close.button.onClick.AddListener(TouchClose);
            m_claimBtn.button.onClick.AddListener(OnClaimBtn);
            UpdateUi();
        }

        private void UpdateUi()
        {
            // The template stays hidden so that only its clones show.
            AwardItem.gameObject.SetActive(false);
            var configItem = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.COMPENSATION_OF_VERSION);
            var count = configItem.contents.Length;
            // Contents are read in pairs, so their length must be even. For example,
            // ["7","3","9","20"] gives two entries: item 7 with count 3 and item 9 with count 20.
            for (int i = 0; i < count; i += 2)
            {
                AwardItem.GetInstance().InitUi(Global.gApp.IntParse(configItem.contents[i]), Global.gApp.IntParse(configItem.contents[i + 1]));
            }
        }

        private void OnClaimBtn()
        {
            var mainUi = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.MainUI) as NMainUi;
            // The null-conditional call skips the update when the main UI is not open; the window
            // closes either way.
            mainUi?.UpdateBuChangContent();
            TouchClose();
        }
        #region 元素访问器

        public RectTransform_Button_Image_Container Close { get { return this.m_Close; } }

		public RectTransform_Container Center { get { return this.m_Center; } }

		public RectTransform_Container ScrollNode { get { return this.m_ScrollNode; } }

		public RectTransform_Container Content { get { return this.m_Content; } }

		public RectTransform_VersionRewardUI_AwardItem_Container AwardItem { get { return this.m_AwardItem; } }

		public RectTransform_Button_Image_Container claimBtn { get { return this.m_claimBtn; } }

		#endregion 元素访问器


        #region 元素类型声明
        [System.Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField]private GameObject m_GameObject;

            [SerializeField]private RectTransform m_rectTransform;
            [SerializeField]private Button m_button;
            [SerializeField]private Image m_image;

            public GameObject gameObject { get { return m_GameObject; } }

            public RectTransform rectTransform { get { return m_rectTransform; } }

            public Button button { get { return m_button; } }

            public Image image { get { return m_image; } }

        }
        
        [System.Serializable]
        public class RectTransform_Container
        {
            [SerializeField]private GameObject m_GameObject;

            [SerializeField]private RectTransform m_rectTransform;

            public GameObject gameObject { get { return m_GameObject; } }

            public RectTransform rectTransform { get { return m_rectTransform; } }

        }
        
        [System.Serializable]
        public class RectTransform_VersionRewardUI_AwardItem_Container
        {
            [SerializeField]private GameObject m_GameObject;

            [SerializeField]private RectTransform m_rectTransform;

            [SerializeField]private VersionRewardUI_AwardItem m_AwardItem;

            public GameObject gameObject { get { return m_GameObject; } }

            public RectTransform rectTransform { get { return m_rectTransform; } }

            public VersionRewardUI_AwardItem AwardItem { get { return m_AwardItem; } }


            /// <summary>
            /// Pool of hidden instances, created on the first CacheInstance call.
            /// </summary>
            Queue<VersionRewardUI_AwardItem> mCachedInstances;

            public VersionRewardUI_AwardItem GetInstance()
            {
                VersionRewardUI_AwardItem instance = null;
                if (mCachedInstances != null)
                {
                    // Equals(null) also catches Unity objects that have been destroyed, so
                    // destroyed entries are dequeued and skipped until a live one is found or the
                    // queue is empty.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null || instance.Equals(null))
                {
                    // With no live cached instance, a fresh clone of the template is made.
                    instance = MonoBehaviour.Instantiate(m_AwardItem);
                }
                Transform source = m_AwardItem.transform;
                Transform copyTransform = instance.transform;
                // The copy gets the template's parent and local position, rotation and scale, and
                // is placed right after the template; InitUi later moves it to the end, so entries
                // keep their creation order.
                copyTransform.SetParent(source.parent);
                copyTransform.localPosition = source.localPosition;
                copyTransform.localRotation = source.localRotation;
                copyTransform.localScale = source.localScale;
                int sourceIndex = source.GetSiblingIndex();
                copyTransform.SetSiblingIndex(sourceIndex + 1);
                return instance;
            }

            public bool CacheInstance(VersionRewardUI_AwardItem instance)
            {
                // Null or destroyed instances, and those already queued, are rejected and return
                // false.
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<VersionRewardUI_AwardItem>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                // Cached instances are hidden so that pooled items do not show.
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<VersionRewardUI_AwardItem> instanceList)
            {
                // Hides the template's own object, caches every instance in the list, then empties
                // the caller's list.
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

        }
        
        #endregion 元素类型声明
    }
}
