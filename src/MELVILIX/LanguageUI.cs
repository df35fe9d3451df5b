/*
 * Builds a language picker window: in InitOnceInfo it wires the close button and fills a list of
 * language buttons from general config entry 1004, cloning a hidden template button for each name
 * and key pair. The nested container for that template pools clones in a queue, skips destroyed
 * ones, places each clone beside the template, and can take clones back into the queue. Each clone
 * then handles its own click.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

namespace MELVILIX
{
    public class LanguageUI : DYBaseUI
    {
        #region 需要在Unity编辑器中挂载的变量

        [SerializeField]
        RectTransform_Button_Image_Container m_btn_close;
        [SerializeField]
        RectTransform_LanguageUI_btn_Lan_Container m_btn_Lan;

        #endregion

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);

            ChangeLanguage();
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();

            // The close button calls the same TouchClose that each language button calls after
            // switching language.
            m_btn_close.button.onClick.AddListener(TouchClose);
            
            FreshUi();
        }

        public void FreshUi()
        {
            // Hiding the template first means clones made from it by Instantiate start inactive,
            // until InitUi turns each one on.
            btn_Lan.gameObject.SetActive(false);
            DYGeneralConfigItem _item = Global.gApp.gGameData.GeneralConfigData.Get(1004);
            // Entries are read in groups of three: display name, then language key, with the third
            // value of each group not read here. For example, six entries yield two buttons from
            // indices 0/1 and 3/4. The last group needs at least its first two entries, or
            // contents[i + 1] is out of range.
            for (int i = 0; i < _item.contents.Length; i+=3)
            {
                btn_Lan.GetInstance().InitUi(this, _item.contents[i], _item.contents[i + 1]);
            }
        }


        #region 需要在Unity编辑器中绑定的成员

        /// <summary> 按钮，关闭 </summary>
        public RectTransform_Button_Image_Container btn_close { get { return m_btn_close; } }
        /// <summary> 按钮，语言选项 </summary>
        public RectTransform_LanguageUI_btn_Lan_Container btn_Lan { get { return m_btn_Lan; } }

        #endregion
        
        #region 

        [System.Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField]
            GameObject m_GameObject;
            /// <summary> 控件所挂载物体 </summary>
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField]
            RectTransform m_rectTransform;
            /// <summary> 控件RectTransform组件 </summary>
            public RectTransform rectTransform { get { return m_rectTransform; } }

            [SerializeField]
            Button m_button;
            /// <summary> 控件Button组件 </summary>
            public Button button { get { return m_button; } }

            [SerializeField]
            Image m_image;
            /// <summary> 控件Image组件 </summary>
            public Image image { get { return m_image; } }

        }
        [System.Serializable]
        public class RectTransform_LanguageUI_btn_Lan_Container
        {
            [SerializeField]
            GameObject m_GameObject;
            /// <summary> 控件所挂载物体 </summary>
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField]
            RectTransform m_rectTransform;
            /// <summary> 控件RectTransform组件 </summary>
            public RectTransform rectTransform { get { return m_rectTransform; } }

            [SerializeField]
            LanguageUI_btn_Lan m_btn_Lan;
            /// <summary> 实例化对象的脚本，按钮，语言选项 </summary>
            public LanguageUI_btn_Lan btn_Lan { get { return m_btn_Lan; } }

            /// <summary>
            /// Holds clones handed back through CacheInstance. It is created lazily, so it stays
            /// null until the first clone is cached.
            /// </summary>
            Queue<LanguageUI_btn_Lan> mCachedInstances ;

            public LanguageUI_btn_Lan GetInstance()
            {
                LanguageUI_btn_Lan instance = null;
                if (mCachedInstances != null)
                {
                    // Uses Unity's object null check, so clones destroyed while queued are dropped
                    // until a live one is found or the queue is empty.
                    while ((!instance || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (!instance || instance.Equals(null))
                {
                    // The pool was empty or held only destroyed clones, so the template is cloned
                    // instead.
                    instance = Object.Instantiate(m_btn_Lan);
                }

                Transform instTrans = instance.transform;
                Transform tempTrans = m_btn_Lan.transform;
                // The clone copies the template's parent and local pose so it lays out in the same
                // list. The sibling index set here is replaced when InitUi moves the button to
                // last, which keeps buttons in config order.
                instTrans.SetParent(tempTrans.parent);
                instTrans.localPosition = tempTrans.localPosition;
                instTrans.localRotation = tempTrans.localRotation;
                instTrans.localScale = tempTrans.localScale;
                instTrans.SetSiblingIndex(tempTrans.GetSiblingIndex() + 1);
                return instance;
            }

            public bool CacheInstance(LanguageUI_btn_Lan instance)
            {
                if (!instance || instance.Equals(null)) return false;

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<LanguageUI_btn_Lan>();
                }
                // Refuses duplicates, so one clone can't be handed out twice by later GetInstance
                // calls.
                if (mCachedInstances.Contains(instance)) return false;

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<LanguageUI_btn_Lan> instanceList)
            {
                // Hides the template itself, passes each clone to CacheInstance, then empties the
                // caller's list.
                gameObject.SetActive(false);
                foreach (var item in instanceList)
                {
                    CacheInstance(item);
                }
                instanceList.Clear();
            }
        }


        #endregion
    }
}
