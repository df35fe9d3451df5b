/*
 * Fills one pass-gift card from the gift row looked up by id. It sets the background sprite, a
 * one-time effect object, localized name, condition and discount texts, the price from the charge
 * SDK, a buy button that starts a purchase of the row's pay id, and a row of reward slots. Reward
 * slots come from the nested container, which pools copies of a template and parents each copy
 * beside the template. ResetUi hands the slots made by InitUi back to that pool and empties the
 * list. Depending on isFirstShow, InitUi either replays the card's DOTween animations from the
 * start or jumps them to their end state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using UnityEngine.Events;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    public class PassGiftNode_PassGiftRewardNode : DYBaseResUI
    {
        /// <summary>
        /// Reward slots taken from the pool during InitUi; ResetUi returns every one of them and
        /// clears the list.
        /// </summary>
        List<PassGiftNode_PassGiftRewardNode_reward> rewards = new List<PassGiftNode_PassGiftRewardNode_reward>();
        /// <summary>
        /// Effect object made on the first InitUi and kept afterwards, so later calls do not
        /// rebuild it even when a different gift id is shown.
        /// </summary>
        GameObject m_Texiao;
        PassGiftNode m_PassGiftNodeUi;
        /// <summary>
        /// Gift row set by InitUi; OnBuy and every text and sprite on the card read from it.
        /// </summary>
        DYFF_PassGiftItem m_PassGiftItem;
        [SerializeField]
        private RectTransform_Button_Image_Container m_BG;
        [SerializeField]
        private RectTransform_Text_Container m_passGiftName;
        [SerializeField]
        private RectTransform_Text_Container m_passTxt;
        [SerializeField]
        private RectTransform_Text_Container m_discount;
        [SerializeField]
        private RectTransform_PassGiftNode_PassGiftRewardNode_reward_Container m_reward;
        [SerializeField]
        private RectTransform_Button_Image_Container m_BuyBtn;
        [SerializeField]
        private RectTransform_Text_Container m_Price;
        public DYFF_PassGiftItem PassGiftItem { get { return m_PassGiftItem; } }
        public RectTransform_Button_Image_Container BG { get { return m_BG; } }
        public RectTransform_Text_Container passGiftName { get { return m_passGiftName; } }
        public RectTransform_Text_Container passTxt { get { return m_passTxt; } }
        public RectTransform_Text_Container discount { get { return m_discount; } }
        public RectTransform_PassGiftNode_PassGiftRewardNode_reward_Container reward { get { return m_reward; } }
        public RectTransform_Button_Image_Container BuyBtn { get { return m_BuyBtn; } }
        public RectTransform_Text_Container Price { get { return m_Price; } }
        /// <summary>
        /// 初始化UI
        /// </summary>
        public void InitUi(PassGiftNode passGiftNodeUi, int id, bool isFirstShow)
        {
            m_PassGiftNodeUi = passGiftNodeUi;
            // Activated and moved to the end of its siblings, so cards initialized later come
            // after earlier ones in layout and draw order.
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            m_PassGiftItem = Global.gApp.gGameData.PassGift.Get(id);
            m_BG.image.sprite = LoadSprite(PassGiftItem.bg);
            // The effect is created only when none exists yet, then centered on the background and
            // handed to UiTools.AdaptParticlesLayer.
            if ( null == m_Texiao)
            {
                m_Texiao = Global.gApp.gResMgr.InstantiateObj(PassGiftItem.effects, m_BG.rectTransform);
                m_Texiao.transform.localPosition = Vector3.zero;
                UiTools.AdaptParticlesLayer(m_Texiao, 31);
            }
            m_passGiftName.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(PassGiftItem.name);
            //条件:需累充NNN元宝
            m_passTxt.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(3102), PassGiftItem.condition);
            m_discount.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(PassGiftItem.discount);
            // Clearing the listeners first keeps a reused card from stacking several OnBuy
            // handlers, which would start more than one purchase per click.
            m_BuyBtn.button.onClick.RemoveAllListeners();
            m_BuyBtn.button.onClick.AddListener(OnBuy);
            // The template stays hidden; only pooled copies are shown, and each copy activates
            // itself in its own InitUi.
            reward.gameObject.SetActive(false);
            // reward is a flat list of pairs, id then amount, so the index steps by 2. For example
            // {1001, 50, 1002, 3} gives two slots, one for 1001 and one for 1002. An odd length
            // would read past the end at i + 1.
            for (int i = 0; i < PassGiftItem.reward.Length; i += 2)
            {
                PassGiftNode_PassGiftRewardNode_reward tempObj = reward.GetInstance();
                // The count shown is whatever DYDropMgr.DropGoldCount returns for the id and raw
                // amount, not necessarily the raw amount itself.
                tempObj.InitUi(PassGiftItem.reward[i], DYDropMgr.DropGoldCount(PassGiftItem.reward[i], PassGiftItem.reward[i + 1]));
                rewards.Add(tempObj);
            }
            m_Price.text.text = Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr(PassGiftItem.payId);
            UiTools.AdapterMask(m_PassGiftNodeUi.transform, m_BG.gameObject);
            // By default GetComponentsInChildren returns only components on active objects, so
            // animations under hidden children are not touched.
            DOTweenAnimation[] anim = this.gameObject.GetComponentsInChildren<DOTweenAnimation>();

            // First show restarts every tween from its start. Later shows call DOComplete, which
            // jumps each tween to its end state so the card appears at once in its final pose.
            if (isFirstShow)
            {
                for (int i = 0; i < anim.Length; i++)
                {
                    anim[i].DORestart();
                    anim[i].DOPlay();
                }
            }
            else
            {
                for (int i = 0; i < anim.Length; i++)
                {
                     anim[i].DOComplete();
                }
            }
        }
        /// <summary>
        /// 清理UI
        /// </summary>
        public void ResetUi()
        {
            // CacheInstance deactivates each slot and skips any already queued; clearing the list
            // lets the next InitUi start empty.
            for (int i = 0; i < rewards.Count; i++)
            {
                reward.CacheInstance(rewards[i]);
            }
            rewards.Clear();
        }
        /// <summary>
        /// Only starts the purchase for the gift's pay id; nothing here changes the card
        /// afterwards.
        /// </summary>
        private void OnBuy()
        {
            Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProduct(PassGiftItem.payId);
        }

        [Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private Button m_button;
            [SerializeField]
            private Image m_image;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Button button { get { return m_button; } }
            public Image image { get { return m_image; } }
        }

        [Serializable]
        public class RectTransform_PassGiftNode_PassGiftRewardNode_reward_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private PassGiftNode_PassGiftRewardNode_reward m_reward;
            private Queue<PassGiftNode_PassGiftRewardNode_reward> mCachedInstances;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public PassGiftNode_PassGiftRewardNode_reward reward { get { return m_reward; } }

            /// <summary>
            /// Dequeues until it finds a live instance. Equals(null) also catches Unity objects
            /// whose native side was destroyed while the C# reference remains, and such entries are
            /// dropped. If no live instance is found, the template is cloned. The result is given
            /// the template's parent and local transform and placed right after the template. A
            /// pooled instance comes back inactive, so the caller must activate it.
            /// </summary>
            public PassGiftNode_PassGiftRewardNode_reward GetInstance()
            {
                PassGiftNode_PassGiftRewardNode_reward instance = null;
                while (mCachedInstances != null && (instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                {
                    instance = mCachedInstances.Dequeue();
                }
                if (instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate(m_reward);
                }
                Transform template = m_reward.transform;
                Transform target = instance.transform;
                target.SetParent(template.parent);
                target.localPosition = template.localPosition;
                target.localRotation = template.localRotation;
                target.localScale = template.localScale;
                target.SetSiblingIndex(template.GetSiblingIndex() + 1);
                return instance;
            }

            /// <summary>
            /// Returns false for a null or destroyed instance and for one already queued, so the
            /// same object is never queued twice. Contains scans the whole queue.
            /// </summary>
            public bool CacheInstance(PassGiftNode_PassGiftRewardNode_reward instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<PassGiftNode_PassGiftRewardNode_reward>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Also hides the container's own object before pooling each item, then empties the
            /// caller's list.
            /// </summary>
            public void CacheInstanceList(List<PassGiftNode_PassGiftRewardNode_reward> instanceList)
            {
                gameObject.SetActive(false);
                foreach (PassGiftNode_PassGiftRewardNode_reward instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
        }

        [Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private Text m_text;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Text text { get { return m_text; } }
        }
    }
}
