/*
 * Shows the result of a multi-box draw. ShowReward sorts the rewards by configured item quality,
 * merges repeats into one card per item id, and then has a DelayCallBack spawn ten boxes one after
 * another, each holding a fixed-size slice of the sorted list. Once the tenth box exists, all
 * boxes shake together. When the last box finishes shaking, each merged reward flies from the
 * boxes that hold it to its card, and the cards are revealed one by one while the scroll view
 * follows them. Boxes and cards are cloned from the pooled templates in the generated partial, and
 * m_DrawType picks the box art and decides whether closing opens the weapon tips window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

namespace MELVILIX
{
    /// <summary>
    /// 抽卡开十箱的界面
    /// </summary>
    public partial class DrawTenBoxUI : DYBaseUI
    {
        #region 字段
        /// <summary>
        /// 箱子相关信息List
        /// </summary>
        List<DrawTenBOXUI_ItemInfo> m_ItemInfos;
        /// <summary>
        /// Boxes in creation order; each entry's Index equals its position here, and CompleteOpen
        /// treats Index m_MAXBoxNum - 1 as the last box.
        /// </summary>
        List<BoxInfo> m_BoxInfos;
        /// <summary>
        /// 所有的奖励
        /// </summary>
        List<DYItemDTO> m_AllReward;
        /// <summary>
        /// 合并后的所有奖励
        /// </summary>
        Dictionary<int, DYItemDTO> m_SortAllReward;
        /// <summary>
        /// 当前已经生成的箱子个数
        /// </summary>
        int m_BoxCount;
        /// <summary>
        /// 抽卡箱子延时时间
        /// </summary>
        float m_DelayDtTime = 0.3f;
        /// <summary>
        /// 道具飞行时间
        /// </summary>
        float m_FlyTime = 0.5f;
        /// <summary>
        /// 显示卡牌延迟时间
        /// </summary>
        float m_DelayShowItemTime = 0.15f;
        /// <summary>
        /// 箱子晃动时间
        /// </summary>
        float m_BoxRockTime = 1f;
        /// <summary>
        /// 箱子创建时间间隔
        /// </summary>
        float m_BoxCreateDtTime = 0.05f;
        /// <summary>
        /// 滑动ui
        /// </summary>
        ScrollRect m_ScrollRect;

        /// <summary>
        /// Defaults for the reveal scroll math; Init overwrites these and CellOffY from the
        /// GridLayoutGroup when one is found.
        /// </summary>
        float CellHeight = 380;
        float CellCount = 3;

        /// <summary>
        /// 道具间距
        /// </summary>
        float CellOffY;

        /// <summary>
        /// 箱子总量
        /// </summary>
        int m_MAXBoxNum = 10;

        /// <summary>
        /// Slice size per box: box k holds sorted rewards k*n up to but not including (k+1)*n.
        /// </summary>
        int m_OneBoxHaveRewardCount;

        /// <summary>
        /// Draw mode set by ShowReward: 1 shows the equip box art, 3 the box_close/box_open art,
        /// and 2, 3 and 5 can open the weapon tips window on close.
        /// </summary>
        int m_DrawType;
        #endregion

        /// <summary>
        /// Reads the grid's cell height, row spacing and column count so that the reveal scrolling
        /// matches the real layout.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);

            m_ScrollRect = GetComponentInChildren<ScrollRect>();
            var grid = m_ScrollRect.transform.GetComponentInChildren<GridLayoutGroup>();
            if (grid != null)
            {
                this.CellHeight = grid.cellSize.y;
                this.CellOffY = grid.spacing.y;
                this.CellCount = grid.constraintCount;
            }

            ChangeLanguage();
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            // The close button goes through TouchClose, so the tips check there also runs for
            // button clicks.
            this.m_btn_close.button.onClick.AddListener(() =>
            {
                TouchClose();
            });
        }

        /// <summary>
        /// For draw types 2, 3 and 5, asks the shop draw manager whether the current weapon needs
        /// upgrade props; if so, it opens ShopDrawTips with the manager's sorted rewards before the
        /// base close runs.
        /// </summary>
        public override void TouchClose()
        {
            switch (m_DrawType)
            {
                case 2:
                case 3:
                case 5:
                    if (Global.gApp.gSystemMgr.gShopDrawMgr.GetIsNowWeaponNeedWeaponUpgradeProp())
                    {
                        var openUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.ShopDrawTips) as ShopDrawTips;
                        openUI.InitWeaponChipUI(Global.gApp.gSystemMgr.gShopDrawMgr.GetSortReward());
                    }
                    break;
            }
            base.TouchClose();
        }

        #region 获得道具处理
        /// <summary>
        /// 初始化所有箱子上标示的内容
        /// </summary>
        /// <param name="itemDTOs">道具信息</param>
        /// <param name="oneBoxHaveRewardCount">每个箱子上物品按品阶和数量会有几个</param>
        public void ShowReward(List<DYItemDTO> itemDTOs, int oneBoxHaveRewardCount, int drawType)
        {
            // Nothing to show: close right away without building any cards or boxes.
            if (itemDTOs == null || itemDTOs.Count == 0)
            {
                this.TouchClose();
                return;
            }

            m_DrawType = drawType;
            m_OneBoxHaveRewardCount = oneBoxHaveRewardCount;
            // Order matters: m_ItemInfos must be new before SortAllRewardAndGenerateItem fills it,
            // and m_AllReward must be sorted before InitBox starts slicing it into boxes.
            this.m_ItemInfos = new List<DrawTenBOXUI_ItemInfo>();
            // Keeps the caller's list itself, so the sort below reorders that list too.
            this.m_AllReward = itemDTOs;
            this.SortAllRewardAndGenerateItem();
            InitBox();

        }

        /// <summary>
        /// 组合 排序所有道具 并生成所有道具
        /// </summary>
        private void SortAllRewardAndGenerateItem()
        {
            m_SortAllReward = new Dictionary<int, DYItemDTO>();
            List<DYItemDTO> listAllReward = this.m_AllReward;
            // Ascending by configured quality; List.Sort is not stable, so rewards of equal
            // quality may end up in any order.
            Comparison<DYItemDTO> comparison = delegate (DYItemDTO x, DYItemDTO y)
            {
                return Global.gApp.gGameData.ItemDataN.Get(x.itemId).qua.CompareTo
                (Global.gApp.gGameData.ItemDataN.Get(y.itemId).qua);
            };
            listAllReward.Sort(comparison);
            int count = listAllReward.Count;
            for (int i = 0; i < count; i++)
            {
                // The dictionary keeps the first DTO seen for each id and adds later nums into it,
                // so that object, which also sits in m_AllReward, ends up holding the total.
                // Example: A×5 then A×3 leaves one entry A with num 8.
                if (!m_SortAllReward.ContainsKey(listAllReward[i].itemId)) m_SortAllReward.Add(listAllReward[i].itemId, listAllReward[i]);
                else m_SortAllReward[listAllReward[i].itemId].num += listAllReward[i].num;

                // Runs once per raw reward: the first call creates the card and later calls only
                // refresh its count to the running total (5, then 8 in the example).
                this.GenerateItem(m_SortAllReward[listAllReward[i].itemId]);
            }
            // Hides the template once all clones are made.
            m_item.gameObject.SetActive(false);
        }

        /// <summary>
        /// 根据道具信息生成道具（围绕数组，并且给道具赋值）
        /// </summary>
        /// <param name="itemDTO"></param>
        private void GenerateItem(DYItemDTO itemDTO)
        {
            // One card per distinct item id; the lookup is linear in the number of cards.
            DrawTenBOXUI_ItemInfo drawTenBOXUI_ItemInfo = this.m_ItemInfos.Find((DrawTenBOXUI_ItemInfo x) => x.ItemId == itemDTO.itemId);
            if (drawTenBOXUI_ItemInfo == null)
            {
                DrawTenBoxUI_item drawTenBoxUI_item = this.m_item.GetInstance();
                DYItemItem dYItemItem = Global.gApp.gGameData.ItemDataN.Get(itemDTO.itemId);
                if (dYItemItem == null)
                {
                    Debug.LogError("itemCfg" + itemDTO.itemId);
                }
                var itemCardNode = DYUIResCfg.GetItemCardNode(drawTenBoxUI_item.Show.rectTransform);
                itemCardNode.RefreshItemUI(dYItemItem.id, itemDTO.num);
                DrawTenBOXUI_ItemInfo drawTenBOXUI_ItemInfo2 = new DrawTenBOXUI_ItemInfo();
                drawTenBOXUI_ItemInfo2.BoxUI_Item = drawTenBoxUI_item;
                drawTenBOXUI_ItemInfo2.CurCount = itemDTO.num;
                drawTenBOXUI_ItemInfo2.ItemId = itemDTO.itemId;
                drawTenBOXUI_ItemInfo2.ItemCard = itemCardNode;
                // GetInstance inserts each clone right after the template, so moving it to the end
                // keeps the cards in first-appearance order, lowest quality first. FlyEffect
                // relies on this order when it maps the nth merged reward to m_ItemInfos[n-1].
                drawTenBoxUI_item.transform.SetAsLastSibling();
                this.m_ItemInfos.Add(drawTenBOXUI_ItemInfo2);
                return;
            }
            // Existing card: itemDTO is the merged DTO here, so this shows the accumulated total.
            drawTenBOXUI_ItemInfo.ItemCard.RefreshNum(itemDTO.num);
        }

        #endregion

        #region 箱子相关

        /// <summary>
        /// 初始化箱子
        /// </summary>
        private void InitBox()
        {
            // Calls GenerateBox through DelayCallBack every m_BoxCreateDtTime (0.05 s), with a
            // call count of m_MAXBoxNum.
            m_BoxInfos = new List<BoxInfo>();
            DelayCallBack dcb = gameObject.AddComponent<DelayCallBack>();
            dcb.SetAction(GenerateBox, m_BoxCreateDtTime, true);
            dcb.SetCallTimes(m_MAXBoxNum);
        }


        /// <summary>
        /// Picks the parent of the closed-box effect: the equip art for draw type 1, box_close for
        /// type 3, and the closed root otherwise.
        /// </summary>
        private Transform FindCloseEffectParent(DrawTenBoxUI_Box drawTenBoxUI)
        {
            switch (m_DrawType)
            {
                case 1:
                    return drawTenBoxUI.box_closeEquip.rectTransform;
                case 3:
                    return drawTenBoxUI.box_close.rectTransform;
            }
            return drawTenBoxUI.closeNode.rectTransform;
        }

        /// <summary>
        /// 生成箱子
        /// </summary>
        private void GenerateBox()
        {
            DrawTenBoxUI_Box drawTenBoxUI = this.m_Box.GetInstance();

            // Both effects are created before the range check below; the open effect uses a
            // sorting order one above the closed one.
            var closeEffect = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/ten/box_close_effect", FindCloseEffectParent(drawTenBoxUI), this.m_UiInfo.Order);

            GameObject openEffect = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/ten/box_open_effect",
                drawTenBoxUI.openNode.rectTransform, this.m_UiInfo.Order + 1);

            // Index of this box's first reward. Example: with 2 rewards per box, box 3 starts at
            // index 6; if the list is shorter than that, the window closes instead.
            int itemIndex = m_OneBoxHaveRewardCount * m_BoxCount;
            if (itemIndex >= m_AllReward.Count)
            {
                TouchClose();
                return;
            }
            // The box's highest quality starts from its first reward and is raised by the loop
            // below.
            DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(m_AllReward[itemIndex].itemId);
            BoxInfo boxInfo = new BoxInfo()
            {
                Index = this.m_BoxCount,
                BoxUI_Box = drawTenBoxUI,
                IsOpen = false,
                MaxQua = itemItem.qua,
                CloseEffect = closeEffect,
                OpenEffect = openEffect,
            };

            ShowCloseBox(boxInfo);

            boxInfo.ItemIds = new List<int>();

            // Walks this box's slice; running past the end of the list closes the window, and this
            // box is then never added to m_BoxInfos.
            for (int i = this.m_BoxCount * m_OneBoxHaveRewardCount; i < (this.m_BoxCount + 1) * m_OneBoxHaveRewardCount; i++)
            {
                if (i >= m_AllReward.Count)
                {
                    TouchClose();
                    return;
                }
                itemItem = Global.gApp.gGameData.ItemDataN.Get(m_AllReward[i].itemId);

                if (itemItem.qua > boxInfo.MaxQua)
                {
                    boxInfo.MaxQua = itemItem.qua;
                }
                boxInfo.ItemIds.Add(itemItem.id);
            }
            drawTenBoxUI.transform.SetAsLastSibling();
            drawTenBoxUI.gameObject.SetActive(true);
            // Enables the child of the closed effect named after the highest quality, e.g. "4"; if
            // no such child exists, nothing extra is shown.
            Transform closeEffectChildNode = boxInfo.CloseEffect.transform.Find(boxInfo.MaxQua.ToString());
            if (closeEffectChildNode != null)
            {
                closeEffectChildNode.gameObject.SetActive(true);
            }

            this.m_BoxInfos.Add(boxInfo);
            // m_BoxCount also serves as the next box's index and slice start.
            this.m_BoxCount++;
            // After the tenth box, waits m_DelayDtTime (0.3 s) and then opens all boxes.
            if (this.m_BoxCount == this.m_MAXBoxNum)
            {
                DelayCallBack dcb = this.gameObject.AddComponent<DelayCallBack>();
                dcb.SetAction(OpenAllBox, this.m_DelayDtTime, true);
            }
        }

        /// <summary>
        /// 打开所有箱子
        /// </summary>
        private void OpenAllBox()
        {
            // All boxes shake at once: a 7-degree punch around z lasting m_BoxRockTime (1 s) with
            // 40 vibrations. Each tween's completion opens its own box; the foreach variable is
            // fresh on every iteration, so each callback sees its own boxInfo.
            foreach (var boxInfo in m_BoxInfos)
            {
                Tweener tweener = ShortcutExtensions.DOPunchRotation(boxInfo.BoxUI_Box.closeNode.rectTransform, new Vector3(0f, 0f, 7f), m_BoxRockTime, 40, 1f);
                tweener.SetEase(Ease.OutCubic);
                tweener.SetLoops(1);
                tweener.OnComplete(() =>
                {
                    CompleteOpen(boxInfo);
                    return;
                });

                tweener.Play();
            }
        }

        /// <summary>
        /// 显示关闭箱子
        /// </summary>
        /// <param name="boxInfo"></param>
        private void ShowCloseBox(BoxInfo boxInfo)
        {
            // Only one of the closed or open roots is visible; inside it, draw types 3 and 1
            // choose between the two box arts, and other types show neither.
            boxInfo.BoxUI_Box.openNode.gameObject.SetActive(false);
            boxInfo.BoxUI_Box.closeNode.gameObject.SetActive(true);
            boxInfo.BoxUI_Box.box_close.gameObject.SetActive(m_DrawType == 3);
            boxInfo.BoxUI_Box.box_closeEquip.gameObject.SetActive(m_DrawType == 1);
        }

        /// <summary>
        /// 显示打开箱子
        /// </summary>
        /// <param name="boxInfo"></param>
        private void ShowOpenBox(BoxInfo boxInfo)
        {
            boxInfo.BoxUI_Box.openNode.gameObject.SetActive(true);
            boxInfo.BoxUI_Box.closeNode.gameObject.SetActive(false);
            boxInfo.BoxUI_Box.box_open.gameObject.SetActive(m_DrawType == 3);
            boxInfo.BoxUI_Box.box_openEquip.gameObject.SetActive(m_DrawType == 1);
        }

        /// <summary>
        /// 箱子开箱动画完成调用
        /// </summary>
        /// <param name="boxInfo"></param>
        private void CompleteOpen(BoxInfo boxInfo)
        {
            ShowOpenBox(boxInfo);
            CreatOpenBoXEffect(boxInfo);

            // Only the box with the last Index drives the reward flights and the card reveal;
            // earlier boxes just switch to their open look.
            if (boxInfo.Index == this.m_MAXBoxNum - 1)
            {
                //最后一个箱子做的特殊popitem动画
                FlyEffect();
                // The card reveal starts m_FlyTime (0.5 s) after the flights were launched.
                DelayCallBack dcb = this.gameObject.AddComponent<DelayCallBack>();
                dcb.SetAction(() =>
                {
                    for (int i = 1; i < m_ItemInfos.Count + 1; i++)
                    {
                        // Copy of i for the closure; capturing the loop variable directly would
                        // hand every callback the final value.
                        int index = i - 1;
                        // Card i appears after m_DelayShowItemTime * i seconds: 0.15 s, 0.30 s,
                        // 0.45 s and so on.
                        m_ItemInfos[index].BoxUI_Item.gameObject.AddComponent<DelayCallBack>().SetAction(() =>
                        {
                            m_ItemInfos[index].BoxUI_Item.Show.gameObject.SetActive(true);
                            LoadItemEffect(m_ItemInfos[index].ItemId, m_ItemInfos[index].BoxUI_Item.transform);
                            RectTransform rt = m_ScrollRect.content;
                            Vector3 anchorPos = rt.localPosition;
                            // Bottom edge of the row holding this card. Example: index 4, 3 per
                            // row, height 380, spacing 20 gives ceil(5/3)=2 rows, so 2*400-20 =
                            // 780; with a view 600 high, the content moves up by 180 so that this
                            // row is in sight.
                            var cellContent = Mathf.Max(Mathf.CeilToInt((index + 1) / CellCount) * (CellHeight + CellOffY) - CellOffY, 0);
                            var viewHeight = m_ScrollRect.rectTransform().sizeDelta.y;
                            anchorPos.y = Mathf.Max(cellContent - viewHeight, 0);
                            rt.localPosition = anchorPos;
                            // Dragging is enabled only after the last card has been shown.
                            if (index == m_ItemInfos.Count - 1)
                            {
                                m_ScrollRect.vertical = true;
                            }

                        }, this.m_DelayShowItemTime * i, true);
                    }
                }, m_FlyTime, false);
            }
        }

        /// <summary>
        /// 创建道具出现特效
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="parent"></param>
        private void LoadItemEffect(int itemId, Transform parent)
        {
            // Loads two prefabs named with the item's quality as suffix (for quality 4, 10_chixu_4
            // and 10_chuxian_4) and fits the first one to the card's mask.
            var quality = Global.gApp.gGameData.ItemDataN.Get(itemId).qua;
            var mask = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/10_chixu_" + quality, parent, m_UiInfo.Order + 1);
            UiTools.AdapterMask(parent, mask);
            var show = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/10_chuxian_" + quality, parent, m_UiInfo.Order + 1);
        }

        /// <summary>
        /// 创建箱子中的道具
        /// </summary>
        /// <param name="boxInfo"></param>
        private void CreatOpenBoXEffect(BoxInfo boxInfo)
        {
            // Same quality-named child scheme as the closed effect; a missing child leaves the
            // open effect as it is.
            Transform openEffectChildNode = boxInfo.OpenEffect.transform.Find(boxInfo.MaxQua.ToString());
            if (openEffectChildNode != null)
            {
                openEffectChildNode.gameObject.SetActive(true);
            }
        }

        #endregion

        /// <summary>
        /// The nth merged reward, in dictionary order, makes every box holding it launch a flight
        /// after 0.15*n s toward card m_ItemInfos[n-1]; boxes sharing an item fly together.
        /// Example: 3 distinct items start at 0.15, 0.30 and 0.45 s.
        /// </summary>
        private void FlyEffect()
        {
            float delay = 0.15f;
            int callTime = 1;
            foreach (var reward in m_SortAllReward)
            {
                List<BoxInfo> boxInfos = FindBox(reward.Key);
                foreach (BoxInfo info in boxInfos)
                {
                    // Fixed per reward, so all boxes of one reward aim at the same card.
                    int index = callTime - 1;
                    info.BoxUI_Box.gameObject.AddComponent<DelayCallBack>().SetAction(() =>
                    {
                        var itemItem = Global.gApp.gGameData.ItemDataN.Get(reward.Value.itemId);
                        ShopDrawCardEffect shopDrawCardEffect = this.gameObject.AddComponent<ShopDrawCardEffect>();
                        // FlyTime must be set before CreateEffect, which reads it for the effect's
                        // DelayDestroy life time.
                        shopDrawCardEffect.DelayTime = 0.1f;
                        shopDrawCardEffect.FlyTime = m_FlyTime;
                        // The flight starts at the box's open art and ends at the card.
                        shopDrawCardEffect.CreateEffect(itemItem,
                        info.BoxUI_Box.box_open.rectTransform.position, m_ItemInfos[index].BoxUI_Item.gameObject, m_ItemInfos[index].BoxUI_Item.transform);

                    }, delay * callTime, true);
                }
                callTime++;
            }
        }


        /// <summary>
        /// 查找箱子中是否含有该道具
        /// </summary>
        /// <param name="itemID"></param>
        /// <returns></returns>
        private List<BoxInfo> FindBox(int itemID)
        {
            // Lists each box containing the id once, even when its slice holds the id more than
            // once, thanks to the break; the list is empty when no box has it.
            List<BoxInfo> boxInfos = new List<BoxInfo>();
            foreach (BoxInfo boxInfo in m_BoxInfos)
            {
                foreach (int boxItemId in boxInfo.ItemIds)
                {
                    if (boxItemId == itemID)
                    {
                        boxInfos.Add(boxInfo);
                        break;
                    }
                }
            }
            return boxInfos;
        }
    }
}
