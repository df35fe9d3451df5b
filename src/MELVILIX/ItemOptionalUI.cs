/*
 * A panel for converting one selectable-reward item into chosen robot chips. FreshItems shows the
 * source item and caps the total selection at the owned count. It then creates one pooled reward
 * row for each drop whose robot is unlocked or fusible. Rows call back into the panel:
 * GetLeftMaxNum gives their remaining budget, FreshSelectNum recounts the total and re-grays the
 * add buttons, and MaxSelectNum reports whether the cap is reached. Confirming exchanges every row
 * that has a positive count, shows what was received, lowers the cap and closes the panel once
 * nothing is left. Closing after an exchange refreshes an open bag panel for the source item.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using MELVILIX;
using System;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    public class ItemOptionalUI : DYBaseUI
    {
        #region 成员字段  
        #region private字段
        //是否有变更
        private bool m_Dirty;

        //物品记录
        private DYItemItem m_ItemItem;

        //所选物品数量
        private int m_SelectNum;

        //物品节点
        private ItemIconNode m_ItemIconNode;
        /// <summary>
        /// Starts high, and FreshMaxNum only ever lowers it to the owned count. For example, owning
        /// 7 gives 7; exchanging 3 then leaves 4.
        /// </summary>
        private int m_MaxNum = 999999;
        /// <summary>
        /// Rows created by FreshItems. The panel reads them for totals and exchanges, and each one
        /// is also tracked in the container's handed-out list.
        /// </summary>
        private List<ItemOptionalUI_rewarditem> m_Rewarditems = new List<ItemOptionalUI_rewarditem>();
        #endregion
        #region SerializeField

        [SerializeField] RectTransform_Text_Container m_titletxt; public RectTransform_Text_Container titletxt => m_titletxt;
        [SerializeField] RectTransform_Button_Image_Container m_btn_back; public RectTransform_Button_Image_Container btn_back => m_btn_back;
        [SerializeField] RectTransform_Image_Container m_ItemNode; public RectTransform_Image_Container ItemNode => m_ItemNode;
        [SerializeField] RectTransform_Text_Container m_itemname; public RectTransform_Text_Container itemname => m_itemname;
        [SerializeField] RectTransform_Text_Container m_txt_itemNum; public RectTransform_Text_Container txt_itemNum => m_txt_itemNum;
        [SerializeField] ItemOptionalUI.RectTransform_ItemOptionalUI_rewarditem_Container m_rewarditem; public ItemOptionalUI.RectTransform_ItemOptionalUI_rewarditem_Container rewarditem => m_rewarditem;
        [SerializeField] RectTransform_Button_Image_Container m_btn_confirm; public RectTransform_Button_Image_Container btn_confirm => m_btn_confirm;
        /// <summary>
        /// Pool of reward rows cloned from the serialized template. GetInstance reuses queued rows
        /// or clones new ones, CacheInstance hides and queues a row, and ReleaseList destroys the
        /// rows that were handed out.
        /// </summary>
        [Serializable] public class RectTransform_ItemOptionalUI_rewarditem_Container
        {
            [SerializeField] GameObject m_GameObject; public GameObject gameObject => m_GameObject;
            [SerializeField] RectTransform m_rectTransform; public RectTransform rectTransform => m_rectTransform;
            [SerializeField] ItemOptionalUI_rewarditem m_rewarditem; public ItemOptionalUI_rewarditem rewarditem => m_rewarditem;
            /// <summary>
            /// Queue of hidden rows waiting for reuse. It is created on the first CacheInstance
            /// call.
            /// </summary>
            Queue<ItemOptionalUI_rewarditem> mCachedInstances = null;

            [NonSerialized]
            public List<ItemOptionalUI_rewarditem> mCachedList = new List<ItemOptionalUI_rewarditem>();
            public ItemOptionalUI_rewarditem GetInstance(bool ignoreSibling = false)
            {
                ItemOptionalUI_rewarditem instance = null;
                if (mCachedInstances != null)
                {
                    // Skips queued entries whose object has been destroyed; for a destroyed
                    // UnityEngine.Object, Equals(null) returns true.
                    while ((instance == null || instance.Equals(null) == true) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null || instance.Equals(null) == true)
                {
                    // A new clone is made only when the queue yields no live row. InternalInit is
                    // called only for fresh clones, not reused ones.
                    instance = GameObject.Instantiate<ItemOptionalUI_rewarditem>(this.rewarditem);
                    instance.InternalInit();
                }
                var oriTrans = this.rewarditem.transform;
                var trans = instance.transform;
                // The row copies the template's parent and local transform so it sits in the same
                // layout. It is placed right after the template, or last when ignoreSibling is
                // set.
                trans.SetParent(oriTrans.parent);
                trans.localPosition = oriTrans.localPosition;
                trans.localRotation = oriTrans.localRotation;
                trans.localScale = oriTrans.localScale;
                if (ignoreSibling == false)
                    trans.SetSiblingIndex(oriTrans.GetSiblingIndex() + 1);
                else
                    trans.SetAsLastSibling();
                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }
            public bool CacheInstance(ItemOptionalUI_rewarditem instance)
            {
                if (instance == null || instance.Equals(null) == true)
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<ItemOptionalUI_rewarditem>();
                }
                // A row already in the queue is rejected with false, so it cannot be handed out
                // twice.
                if (mCachedInstances.Contains(instance) == true)
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }
            public void CacheInstanceList(List<ItemOptionalUI_rewarditem> instanceList)
            {
                // Hides the container's own object, then pools every row in the given list and
                // empties that list.
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    this.CacheInstance(instance);
                }
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                {
                    this.CacheInstance(instance);
                }
                mCachedList.Clear();
            }

            /// <summary>
            /// Destroys only handed-out rows. Rows sitting in the reuse queue are not destroyed
            /// here.
            /// </summary>
            public void ReleaseList()
            {
                foreach(var instance in mCachedList)
                {
                    if(instance != null)
                    {
                        instance.InternalRelease();
                        GameObject.Destroy(instance.gameObject);
                    }
                }
                mCachedList.Clear();
            }

        }
        #endregion
        #region public方法
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            // The back button closes the panel and the confirm button runs the exchange.
            btn_back.SetOnClick(TouchClose);
            btn_confirm.SetOnClick(OnConfirmExchange);
            ChangeLanguage();
        }
        public void FreshItems(DYItemItem itemItem)
        {
            m_ItemItem = itemItem;
            // A new icon node is created under the item slot each time FreshItems is called.
            m_ItemIconNode = DYUIResCfg.GetItemIconNode(m_ItemNode.gameObject.transform);
            // FreshMaxNum runs before FreshSelectNum so the label shows the capped maximum.
            FreshMaxNum();
            m_itemname.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(itemItem.name);
            FreshSelectNum();
            var dropItemList = DYDropMgr.NormalDrop(itemItem.dropID);
            foreach(var dropInfo in dropItemList)
            {
                var robotId = Global.gApp.gSystemMgr.gBagItemMgr.GetRobotIdByChipId(dropInfo.DropItem);
                var robotInfo = Global.gApp.gSystemMgr.gRobotMgr.GetRobot(robotId);
                if(robotInfo != null)
                {
                    // A row is added only if a robot exists for the chip and that robot is
                    // unlocked, or is fusible with zero extra shreds selected.
                    if(robotInfo.IsLocked() == false || robotInfo.IsAbleToFuse(0))
                    {
                        var optionalUI_rewarditem = rewarditem.GetInstance();
                        optionalUI_rewarditem.Init(this, dropInfo.DropItem);
                        m_Rewarditems.Add(optionalUI_rewarditem);
                    }
                }
            }
        }

        /// <summary>
        /// Budget left for one row: the cap minus what the other rows have selected. For example,
        /// with a cap of 10 and other rows at 3 and 4, this row may go up to 3.
        /// </summary>
        public int GetLeftMaxNum(ItemOptionalUI_rewarditem itemOptionalUI_Rewarditem)
        {
            int num = 0;
            foreach(var instance in m_Rewarditems)
            {
                if(instance != itemOptionalUI_Rewarditem)
                {
                    num += instance.GetSelectCount();
                }
            }
            return m_MaxNum - num;
        }

        public void OnConfirmExchange()
        {
            var itemList = new List<DYItemDTO>();
            foreach(var itemOptionalUI_Rewarditem in m_Rewarditems)
            {
                int num = itemOptionalUI_Rewarditem.GetSelectCount();
                if (num <= 0)
                    continue;
                // itemList is handed to the exchange call, and its count afterwards decides
                // whether anything was received. A row's count is cleared only when its exchange
                // succeeds.
                if(Global.gApp.gSystemMgr.gBagItemMgr.TryExchangeItem(m_ItemItem.id, itemOptionalUI_Rewarditem.GetItemId(), num, itemList))
                {
                    itemOptionalUI_Rewarditem.ClearNum();
                }
            }
            if (itemList.Count > 0)
            {
                // Marks the panel so that closing it refreshes the bag panel for this item.
                m_Dirty = true;
                var commonGetItemUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                commonGetItemUI.ShowReward(itemList, null, 2006);
                // Owned stock dropped after the exchange, so the cap is lowered first and then the
                // label is recounted against the new cap.
                FreshMaxNum();
                FreshSelectNum();
                m_SelectNum = 0;
                // m_MaxNum is an int, so this closes the panel once the cap reaches 0 or below.
                if(m_MaxNum <= 0.002f)
                {
                    TouchClose();
                }
            }
        }
        private void FreshMaxNum()
        {
            // The owned count is converted with EZMath.IDDoubleToInt only when it is lower than
            // the current cap.
            var leftItemCount = Global.gApp.gGameItemFactory.GetItemCount(m_ItemItem.id);
            if (leftItemCount < m_MaxNum)
            {
                m_MaxNum = EZMath.IDDoubleToInt(leftItemCount);
            }
            // The item icon shows the current cap as its count.
            m_ItemIconNode.Init(m_ItemItem.id, m_MaxNum);
        }
        public void FreshSelectNum()
        {
            m_SelectNum = 0;
            foreach (var instance in m_Rewarditems)
            {
                m_SelectNum += instance.GetSelectCount();
            }
            var str = Global.gApp.gGameData.GetTipsInCurLanguage(3170);
            // Tip 3170 is filled with the selected total and the cap.
            m_txt_itemNum.text.text = string.Format(str, m_SelectNum, m_MaxNum);
            // Runs after the total is known, so each row's add button is grayed exactly when the
            // total has reached the cap.
            foreach (var instance in m_Rewarditems)
            {
                instance.FreshAddImage();
            }
        }

        public bool MaxSelectNum()
        {
            return m_SelectNum >= m_MaxNum;
        }
        #endregion
        #region 类默认方法
        public override void TouchClose()
        {
            base.TouchClose();
            // After the base close, the bag refresh happens only if an exchange succeeded and an
            // item is set.
            if (m_Dirty && m_ItemItem != null)
            {
                var bagUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.BagUI) as BagUI;
                if (bagUI != null)
                {
                    bagUI.FreshDstBagDetails(m_ItemItem.id);
                }
            }
        }
        #endregion
        #endregion
        #region 释放
        protected override void OnReleaseList()
        {
            // Releases only the rows handed out by the pool.
            m_rewarditem.ReleaseList();
        }
        #endregion
    }
}
