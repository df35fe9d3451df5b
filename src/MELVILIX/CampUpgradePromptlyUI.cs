/*
 * Offers to finish a campsite building's level-up immediately for diamonds. ShowUi reads the
 * current level's itemCost list, and for each cost item the player cannot afford it clones the
 * hidden AwardItem template to show the missing amount. UpdateUi then shows the diamond price, red
 * when the player owns too few. The exchange button checks the level-up condition, sends the
 * player to the buy-diamonds window if short, or performs the diamond level-up and closes both
 * this window and CampUpgradeUI. The nested container pools AwardItem clones in a queue and skips
 * destroyed ones.
 */
using MELVILIX.DataMgr;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class CampUpgradePromptlyUI : DYBaseUI
    {


        MELVILIX.DataMgr.DYCampsiteMgr m_CampsiteMgr;
        DYCampsiteBuilding m_BuildingDto;
        private int m_BuildingTag;

        [SerializeField]
        private RectTransform_Button_Image_Container m_Close;

        [SerializeField]
        private RectTransform_Container m_Center;

        [SerializeField]
        private RectTransform_Container m_ScrollNode;

        [SerializeField]
        private RectTransform_Container m_Content;

        [SerializeField]
        private RectTransform_CampUpgradePromptlyUI_AwardItem_Container m_AwardItem;

        [SerializeField]
        private RectTransform_Button_Image_Container m_ExchangeBtn;
        [SerializeField]
        private RectTransform_Text_Container m_ExchangePrice;
        public RectTransform_Button_Image_Container Close => this.m_Close;

        public RectTransform_Container Center => this.m_Center;

        public RectTransform_Container ScrollNode => this.m_ScrollNode;

        public RectTransform_Container Content => this.m_Content;

        public RectTransform_CampUpgradePromptlyUI_AwardItem_Container AwardItem => this.m_AwardItem;

        public RectTransform_Button_Image_Container ExchangeBtn => this.m_ExchangeBtn;
        public RectTransform_Text_Container ExchangePrice => this.m_ExchangePrice;
        public override void Init(string name, WndUICfg info)
        {
            m_CampsiteMgr = Global.gApp.gSystemMgr.gCampsiteMgr;
            base.Init(name, info);

            ChangeLanguage();
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();

            m_Close.SetOnClick(TouchClose);
            m_ExchangeBtn.SetOnClick(OnBtnDiamondUpgrade);
        }
        public void ShowUi(int buildingTag)
        {
            m_BuildingTag = buildingTag;
            m_BuildingDto = m_CampsiteMgr.GetBuildingDataByTag(m_BuildingTag);

            // The template itself stays hidden; only the clones made below are shown.
            AwardItem.gameObject.SetActive(false);

            DYCampsiteBuildingCfgItem campsiteBuildingCfgItem = m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(m_BuildingDto.Tag, m_BuildingDto.Lv);

            // itemCost is a flat list of id, count pairs, so the loop steps by 2 and the length
            // must be even, or itemCost[i + 1] reads past the end.
            int length = campsiteBuildingCfgItem.itemCost.Length;
            for (int i = 0; i < length; i = i + 2)
            {
                int itemId = EZMath.IDDoubleToInt(campsiteBuildingCfgItem.itemCost[i]);
                double itemCount = campsiteBuildingCfgItem.itemCost[i + 1];
                DYItemDTO dYItemDTO = DYItemDTO.GetItemDto(itemId, itemCount, DYBehaviorTypeConstVal.CampsiteBuildingDiamondLvUp);

                // Only items the player cannot pay for get a row.
                if (!Global.gApp.gGameItemFactory.CanReduceItem(dYItemDTO))
                {
                    // Shortfall = required - ceil(owned): with 100 required and 37.4 owned, ceil
                    // gives 38 and the row shows 62.
                    double amount = System.Math.Ceiling(Global.gApp.gGameItemFactory.GetItemCount(itemId));
                    int cbNum = EZMath.IDDoubleToInt((itemCount - amount));

                    CampUpgradePromptlyUI_AwardItem clone = AwardItem.GetInstance();
                    var itemIconNode = DYUIResCfg.GetItemIconNode(clone.ItemBg.rectTransform);
                    // For gold the row shows the second value GetGoldPrice returns for the
                    // shortfall, not the shortfall itself.
                    if (itemId == DYSpecialItemIdConstVal.GOLD)
                    {
                        double goldA = 0;
                        double goldB = 0;
                        Global.gApp.gSystemMgr.gShopMgr.GetGoldPrice(cbNum, out goldA, out goldB);
                        itemIconNode.Init(itemId, goldB);
                    }
                    else
                    {
                        itemIconNode.Init(itemId, cbNum);
                    }

                    clone.gameObject.SetActive(true);
                    // Each new row is placed after the earlier ones, so rows keep the order of
                    // itemCost.
                    clone.transform.SetAsLastSibling();
                }
            }

            UpdateUi();
        }

        public void UpdateUi()
        {
            double dmcount = Global.gApp.gGameItemFactory.GetItemCount(DYSpecialItemIdConstVal.Diamond);
            // Cast to int, which truncates a fractional price for both the text and the color
            // check.
            int xfdim = (int)m_CampsiteMgr.GetBuildingDiamondCountByLvlUp(m_BuildingTag);//完成需要的钻石

            m_ExchangePrice.SetText(xfdim);
            var cost = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, xfdim, DYBehaviorTypeConstVal.CampsiteBuildingDiamondLvUp);
            // Red when owned diamonds are below the price; an equal count is enough.
            m_ExchangePrice.SetTextColor(dmcount >= xfdim ? DYColorUtil.Common : DYColorUtil.RedColor);
        }

        void OnBtnDiamondUpgrade()
        {
            // Tip 29041 is shown both when the level-up condition is unmet and when the level-up
            // itself fails.
            if (!m_CampsiteMgr.GetCurLvlUpBuildingConditionReached(m_BuildingDto.Tag))
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 29041);
                return;
            }

            double xfdim = m_CampsiteMgr.GetBuildingDiamondCountByLvlUp(m_BuildingDto.Tag);//完成需要的钻石

            DYItemDTO dYItemDTO = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, xfdim, DYBehaviorTypeConstVal.CampsiteBuildingDiamondLvUp);
            // When short, the buy-diamonds window opens with BuyDiamondsSucceed as its callback,
            // so the price color refreshes after a purchase; the player must press the button
            // again to upgrade.
            if (!Global.gApp.gGameItemFactory.CanReduceItem(dYItemDTO))
            {
                (Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI) as BuyDiamondsTipsUI).SetAction(BuyDiamondsSucceed);
                return;
            }

            bool result = m_CampsiteMgr.BuildingDiamondLvUp(m_BuildingDto.Tag);
            if (!result)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 29041);
            }
            else
            {
                // On success this window and CampUpgradeUI both close.
                TouchClose();
                Global.gApp.gUiMgr.CloseUI(DYUICfg.CampUpgradeUI);
            }
        }

        private void BuyDiamondsSucceed()
        {
            UpdateUi();
        }

        /// <summary>
        /// Serializable holder for the AwardItem template plus a queue of reusable clones.
        /// </summary>
        [System.Serializable]
        public class RectTransform_CampUpgradePromptlyUI_AwardItem_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;



            [SerializeField]
            private CampUpgradePromptlyUI_AwardItem m_AwardItem;

            /// <summary>
            /// Created by the first CacheInstance call; until then it is null, which GetInstance
            /// checks.
            /// </summary>
            private Queue<CampUpgradePromptlyUI_AwardItem> mCachedInstances;
            public GameObject gameObject => m_GameObject;


            public RectTransform rectTransform => m_rectTransform;

            public CampUpgradePromptlyUI_AwardItem AwardItem => m_AwardItem;

            public CampUpgradePromptlyUI_AwardItem GetInstance(bool ignoreSibling = false)
            {
                CampUpgradePromptlyUI_AwardItem instance = null;
                if (mCachedInstances != null)
                {
                    // Equals(null) also matches clones whose Unity object was destroyed while
                    // queued; these are dropped and the next one is tried.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    // No reusable clone is left, so a new copy of the template is made.
                    instance = UnityEngine.Object.Instantiate(m_AwardItem);
                }

                var rt = this.m_AwardItem.transform;//模板
                var t = instance.transform;
                // The clone takes the template's parent and local transform; it goes right after
                // the template by default, or last with ignoreSibling.
                t.SetParent(rt.parent);
                t.localPosition = rt.localPosition;
                t.localRotation = rt.localRotation;
                t.localScale = rt.localScale;
                if (!ignoreSibling)
                    t.SetSiblingIndex(rt.GetSiblingIndex() + 1);
                else
                    t.SetAsLastSibling();

                return instance;
            }
            public bool CacheInstance(CampUpgradePromptlyUI_AwardItem instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<CampUpgradePromptlyUI_AwardItem>();
                }
                // A clone already in the queue is refused, so it cannot be handed out twice.
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<CampUpgradePromptlyUI_AwardItem> instanceList)
            {
                // Hides the container's own object, caches every item, then empties the caller's
                // list so it keeps no references to pooled clones.
                gameObject.SetActive(false);
                foreach (var item in instanceList)
                {
                    CacheInstance(item);
                }
                instanceList.Clear();
            }

        }
    }
}
