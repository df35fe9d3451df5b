/*
 * A single gift-pack row. InitUI must run first: it stores the manager, the pack id and the
 * activity id, and loads the pack config. RefreshUI shows a discount tag, picks the ad or buy
 * button by pack type while purchases remain, shows the remaining count and rebuilds the reward
 * cells from a pool. The click handlers recheck type and remaining count, then ask the manager to
 * act. Neither handler refreshes the row itself; PurchaseGiftUI rebuilds its rows when
 * ActivityPurchaseBuySuccess arrives.
 */
using MELVILIX.DataMgr;
using MELVILIX.SDK;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MELVILIX
{
    public class PurchaseGiftUI_task : DYBaseResUI
    {
        DYActivityPurchaseMgr m_ActivityPurchaseMgr;

        /// <summary>
        /// m_CurID is the pack id and m_CurActID the activity id; both are passed to
        /// GetSurplusCount.
        /// </summary>
        int m_CurID;
        int m_CurActID;
        DYEvent_PurchaseGiftPackItem m_CurItem;

        [SerializeField]
        RectTransform_PurchaseGiftUI_task_giftItemNode_Container m_giftItemNode;
        [SerializeField]
        RectTransform_Image_Container m_img_priceBG;
        [SerializeField]
        RectTransform_Text_Container m_txt_price;
        [SerializeField]
        RectTransform_Button_Image_Container m_btn_buy;
        [SerializeField]
        RectTransform_Text_Container m_txt_buy;
        [SerializeField]
        RectTransform_Button_Image_Container m_btn_AD;
        [SerializeField]
        RectTransform_Text_Container m_txt_count;
        [SerializeField]
        RectTransform_Container m_adNode;
        [SerializeField]
        RectTransform_Image_Container m_img_closed;
        [SerializeField]
        RectTransform_Text_Container m_txt_Num;

        List<PurchaseGiftUI_task_giftItemNode> m_RewardItemNodes = new List<PurchaseGiftUI_task_giftItemNode>();

        public void InitUI(int purID, int actID)
        {
            m_ActivityPurchaseMgr = Global.gApp.gSystemMgr.gActivityPurchaseMgr;
            m_CurID = purID;
            m_CurActID = actID;
            m_CurItem = Global.gApp.gGameData.EventPurchaseGiftPack.Get(purID);
            // A missing config returns before the buttons get handlers, so the row keeps its
            // earlier display.
            if (m_CurItem == null)
            {
                Global.Log($"DYEvent_PurchaseGiftPack 数据错误 id = {purID}");
                return;
            }

            btn_AD.SetOnClick(OnADBtn);
            btn_buy.SetOnClick(OnBuyBtn);

            RefreshUI();
        }
        void RefreshUI()
        {
            // The discount tag appears only for a positive discount; its text is UiTools.Localize
            // of that value.
            if (m_CurItem.discount > 0)
            {
                img_priceBG.SetActive(true);
                txt_price.SetText(UiTools.Localize(m_CurItem.discount));
            }
            else
            {
                img_priceBG.SetActive(false);
            }

            // 设置按钮状态
            int surplusCount = m_ActivityPurchaseMgr.GetSurplusCount(m_CurID, m_CurActID);
            // When purchases remain, type 1 shows the ad button and type 2 shows the buy button
            // with the store price for payId; other types change neither button. When none remain,
            // the closed image is shown and both buttons keep their current active state.
            if (surplusCount > 0)
            {
                img_closed.SetActive(false);
                if (m_CurItem.type == 1)
                {
                    btn_AD.SetActive(true);
                    btn_buy.SetActive(false);
                }
                else if (m_CurItem.type == 2)
                {
                    btn_AD.SetActive(false);
                    btn_buy.SetActive(true);
                    txt_buy.SetText(Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr(m_CurItem.payId));
                }
            }
            else
            {
                img_closed.SetActive(true);
            }

            // 刷新剩余次数
            string count = UiTools.Localize(1293, surplusCount);
            // Text 1293 is formatted with the remaining count and is shown even when that count is
            // zero.
            txt_Num.SetText(count);

            // 刷新奖励列表
            RefreshRewardList();
        }

        // 刷新奖励列表
        public void RefreshRewardList()
        {
            // The template is hidden, and the previous cells go back to the pool before new ones
            // are taken.
            giftItemNode.gameObject.SetActive(false);
            giftItemNode.CacheInstanceList(m_RewardItemNodes);
            m_RewardItemNodes.Clear();

            // The reward array is read as flat pairs [id, count, id, count, ...]. For example, a
            // length of 4 gives two cells. An odd length makes reward[i + 1] throw.
            for (int i = 0; i < m_CurItem.reward.Length; i += 2)
            {
                PurchaseGiftUI_task_giftItemNode itemNode = giftItemNode.GetInstance();
                itemNode.OnInitUi(EZMath.IDFloatToInt(m_CurItem.reward[i]), m_CurItem.reward[i + 1]);
                m_RewardItemNodes.Add(itemNode);
            }
        }

        // AD
        void OnADBtn()
        {
            // The count is read again at click time, since it may have changed after RefreshUI
            // ran.
            int surplusCount = m_ActivityPurchaseMgr.GetSurplusCount(m_CurID, m_CurActID);
            if (m_CurItem.type != 1 || surplusCount <= 0)
            {
                return;
            }

            // Only a successful watch reaches WatchADSuccessed; a failed or cancelled watch does
            // nothing.
            Global.gApp.gSdkMgr.ADSdkMgr.WatchAd((bool watchSuccessed) => {
                if (watchSuccessed)
                {
                    WatchADSuccessed();
                }
            }, gameObject, DYAdClickType.activity_purchase);
        }
        void WatchADSuccessed()
        {
            // The manager receives only the pack id, not the activity id.
            m_ActivityPurchaseMgr.WatchADSuccess(m_CurID);
        }

        // 购买礼包
        void OnBuyBtn()
        {
            // Buying requires a type-2 pack with purchases remaining; otherwise the click is
            // ignored.
            int surplusCount = m_ActivityPurchaseMgr.GetSurplusCount(m_CurID, m_CurActID);
            if (m_CurItem.type != 2 || surplusCount <= 0)
            {
                return;
            }

            m_ActivityPurchaseMgr.Purchase(m_CurID);
        }

        public RectTransform_PurchaseGiftUI_task_giftItemNode_Container giftItemNode { get { return m_giftItemNode; } }
        public RectTransform_Image_Container img_priceBG { get { return m_img_priceBG; } }
        public RectTransform_Text_Container txt_price { get { return m_txt_price; } }
        public RectTransform_Button_Image_Container btn_buy { get { return m_btn_buy; } }
        public RectTransform_Text_Container txt_buy { get { return m_txt_buy; } }
        public RectTransform_Button_Image_Container btn_AD { get { return m_btn_AD; } }
        public RectTransform_Text_Container txt_count { get { return m_txt_count; } }
        public RectTransform_Container adNode { get { return m_adNode; } }
        public RectTransform_Image_Container img_closed { get { return m_img_closed; } }
        public RectTransform_Text_Container txt_Num { get { return m_txt_Num; } }

        /// <summary>
        /// The same template pooling for reward cells, used by RefreshRewardList.
        /// </summary>
        [Serializable]
        public class RectTransform_PurchaseGiftUI_task_giftItemNode_Container
        {
            [SerializeField]
            GameObject m_GameObject;
            [SerializeField]
            RectTransform m_rectTransform;
            [SerializeField]
            PurchaseGiftUI_task_giftItemNode m_giftItemNode;
            Queue<PurchaseGiftUI_task_giftItemNode> mCachedInstances;

            [NonSerialized]
            public List<PurchaseGiftUI_task_giftItemNode> mCachedList = new List<PurchaseGiftUI_task_giftItemNode>();

            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public PurchaseGiftUI_task_giftItemNode giftItemNode { get { return m_giftItemNode; } }

            /// <summary>
            /// Reuses a queued cell or clones the template with InternalInit, then places it after
            /// the template and records it.
            /// </summary>
            public PurchaseGiftUI_task_giftItemNode GetInstance(bool ignoreSibling = false)
            {
                PurchaseGiftUI_task_giftItemNode instance = null;
                if (mCachedInstances != null)
                {
                    while (instance == null && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null)
                {
                    instance = UnityEngine.Object.Instantiate(m_giftItemNode);
                    instance.InternalInit();
                }

                Transform template = m_giftItemNode.transform;
                Transform target = instance.transform;
                target.SetParent(template.parent);
                target.localPosition = template.localPosition;
                target.localRotation = template.localRotation;
                target.localScale = template.localScale;
                if (!ignoreSibling)
                {
                    target.SetSiblingIndex(template.GetSiblingIndex() + 1);
                }
                else
                {
                    target.SetAsLastSibling();
                }
                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }

            /// <summary>
            /// Rejects null or already-queued cells, then hides the cell and queues it.
            /// </summary>
            public bool CacheInstance(PurchaseGiftUI_task_giftItemNode instance)
            {
                if (instance == null)
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<PurchaseGiftUI_task_giftItemNode>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<PurchaseGiftUI_task_giftItemNode> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }

            public void ReleaseList()
            {
                foreach (var instance in mCachedList)
                {
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        UnityEngine.Object.Destroy(instance.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }
    }
}
