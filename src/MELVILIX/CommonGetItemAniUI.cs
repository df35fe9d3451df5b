/*
 * Plays the animation that flies dropped rewards to their CommonUI menu entries. ShowAni takes a
 * map from each reward item to its on-screen node. It first prepares one menu entry per distinct
 * menu type: the entry is moved to the OrderEffectMenu layer, its background is hidden and menu
 * clicks are disabled. It then reparents every reward node under the root container and tweens
 * each node to its entry's position. After a tween ends, a delayed callback restores the menus and
 * closes the panel. Release does the same restore and then calls TryAddGuid on the open main UI.
 * m_CommonUI is looked up once in InitOnceInfo, so it stays null if CommonUI was not open then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace MELVILIX
{
    /// <summary>
    /// 掉落奖励动效
    /// </summary>
    public class CommonGetItemAniUI : DYBaseUI
    {
        /// <summary>
        /// 动效显示模块
        /// </summary>
        [Serializable]
        public class RectTransform_Container
        {
            /// <summary>
            /// Scene object and its RectTransform, set in the inspector; rootNode.rectTransform
            /// becomes the parent of every flying reward node.
            /// </summary>
            [SerializeField]
            GameObject m_GameObject;

            [SerializeField]
            RectTransform m_rectTransform;

            public GameObject gameObject { get { return m_GameObject; } }

            public RectTransform rectTransform { get { return m_rectTransform; } }
        }

        [SerializeField]
        RectTransform_Container m_rootNode;

        //fly Item
        Dictionary<DYItemItem, RectTransform> m_RewardDatas;

        //点击动画屏蔽开启
        Dictionary<int, RectTransform> m_CommonMenus;

        CommonUI m_CommonUI;

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            m_RewardDatas = new Dictionary<DYItemItem, RectTransform>();
            m_CommonMenus = new Dictionary<int, RectTransform>();
            m_CommonUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI) as CommonUI;
        }

        public RectTransform_Container rootNode
        {
            get { return m_rootNode; }
        }

        #region 外部调用接口

        /// <summary>
        /// 开启奖励飞出动画,传入掉落的奖励及其节点
        /// </summary>
        public void ShowAni(Dictionary<DYItemItem, RectTransform> rewardDatas)
        {
            // The caller's dictionary replaces the one made in InitOnceInfo and is iterated
            // directly by the three steps below.
            m_RewardDatas = rewardDatas;

            // Order matters: m_CommonMenus must be filled before PlayRewardItemMoveAni reads it
            // for tween targets, and nodes are reparented before their world-space tweens start.
            MoveCommonUIMenuItems();
            MoveRewardItems();
            PlayRewardItemMoveAni();
        }
        #endregion

        void MoveCommonUIMenuItems()
        {
            // Several item types share one menu type, and Dictionary.Add throws on a duplicate
            // key, so the types are deduplicated here first. For example, a material and an
            // equipment reward both map to bag and yield a single entry.
            List<int> changedMenus = new List<int>();
            foreach (var ite in m_RewardDatas)
            {
                int commonType = ChangeItemTypeToCommonMenuType(ite.Key.showtype);
                if (!changedMenus.Contains(commonType))
                {
                    changedMenus.Add(commonType);
                }
            }

            if (m_CommonUI != null)
            {
                for (int i = 0; i < changedMenus.Count; i++)
                {
                    var target = m_CommonUI.GetMenuItemRt(changedMenus[i]);
                    m_CommonMenus.Add(changedMenus[i], target);

                }
                foreach (var ite in m_CommonMenus)
                {
                    m_CommonUI.MoveMenuTopLayer(ite.Key, DYUICfg.OrderEffectMenu);
                    //隐藏背景
                    ite.Value.GetComponent<MenuItemContainer>().ShowBg(false);
                }
                // 屏蔽CommonUI点击  
                m_CommonUI.SetMenuItemClickEnable(false);
            }

        }
        void MoveRewardItems()
        {
            foreach (var itemData in m_RewardDatas)
            {
                itemData.Value.SetParent(rootNode.rectTransform);
            }
        }

        void PlayRewardItemMoveAni()
        {
            foreach (var itemData in m_RewardDatas)
            {
                var info = itemData.Key;
                var rt = itemData.Value;
                int menutype = ChangeItemTypeToCommonMenuType(info.showtype);
                RectTransform commonRt;
                // When no entry exists for the type, for example because CommonUI was not open,
                // the target is the node's own position. The node then stays in place but still
                // runs the tween and its completion callback.
                var dePos = m_CommonMenus.TryGetValue(menutype, out commonRt) ? commonRt.position : rt.position;
                // Keeps the target's x and y and forces z to 0.
                Vector3 targetPos = new Vector3(dePos.x, dePos.y, 0);
                float time = 0.8f;
                // Takes 0.8 with an InBack ease, so the node pulls back slightly before flying to
                // the menu.
                rt.DOMove(targetPos, time)
                       .SetEase(Ease.InBack)
                       .OnComplete(() =>
                       {
                           // Each finished tween schedules its own callback, so with N rewards
                           // ResetNode and TouchClose are each called N times.
                           this.gameObject.AddComponent<DelayCallBack>().SetAction(() =>
                           {
                               //播放完毕恢复背景显示
                               ResetNode();
                               TouchClose();
                           }, excuteTime: 1.1F);
                           // The node is hidden on arrival instead of being destroyed.
                           rt.gameObject.SetActive(false);
                       });
                //提前
                this.gameObject.AddComponent<DelayCallBack>().SetAction(() =>
                {
                    if (m_CommonUI != null)
                    {
                        // Uses one order above this panel's own order, so the menu's unlock
                        // display appears above the reward panel.
                        m_CommonUI.ShowOnlock(menutype, m_UiInfo.Order + 1);
                    }
                }, 0.72f);
            }
        }

        int ChangeItemTypeToCommonMenuType(int itemType)
        {
            // Any item type not listed maps to pack. For example, PACKAGETYPE gives pack, while
            // MATTYPE and EQUIPTYPE give bag.
            var result = (int)eCommonMenus.pack;
            switch (itemType)
            {
                case DYItemItem.PACKAGETYPE:
                    result = (int)eCommonMenus.pack;
                    break;
                case DYItemItem.MATTYPE:
                case DYItemItem.EQUIPTYPE:
                    result = (int)eCommonMenus.bag;
                    break;
            }
            return result;
        }

        void ResetNode()
        {
            // Can run several times, once per finished tween and again from Release, and each run
            // resets the same flags.
            foreach (var ite in m_CommonMenus)
            {
                //显示背景
                ite.Value.GetComponent<MenuItemContainer>().ShowBg(true);
            }
            if (m_CommonUI != null)
            {
                // 解除屏蔽CommonUI点击  
                m_CommonUI.SetMenuItemClickEnable(true);
                //恢复
                m_CommonUI.ResetAllMenuLayer();
            }

        }
        public override void Release()
        {
            // Restores the menu backgrounds, clicks and layers before the base release, so
            // CommonUI is never left locked if the panel closes early.
            ResetNode();
            base.Release();
            var mainui = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.MainUI) as NMainUi;
            if (mainui != null)
            {
                mainui.TryAddGuid();
            }
        }
    }
}
