/*
 * Plays the reveal sequence for a shop draw of weapon-upgrade chips or equipment: a closed box,
 * then an opening box, then each reward card revealed one at a time. ShowReward drives it.
 * InitMaxEffectQua moves the best reward to the front and picks the box tier and the wait before
 * opening. InitItemCard builds pooled cards into rows, PlayCloseBoxAni shows the closed box, and a
 * DelayCallBack later runs PlayOpenBoxAni. Open reveals the card at m_CurIndex through NormalOpen
 * or HighQualityOpen; each ends in DelayOpen, which calls Open again, so the chain advances one
 * card per pass until the list is exhausted. The skip button only sets IsSkipAni, which the next
 * Open reads to show all remaining cards at once.
 */
using System.Collections.Generic;
using DG.Tweening;
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class DrawOnceChipUI : DYBaseUI
    {
        /// <summary>
        /// Box and effect tier of the best reward (1–3 for chips, 0–5 for equipment). It is used as
        /// the name suffix that picks the closed-box node and the particle child to enable.
        /// </summary>
        private int m_MaxEffectQua = 0;
        /// <summary>
        /// Same list object the caller passed to ShowReward; InitMaxEffectQua reorders it in place,
        /// so the caller also sees the best reward moved to index 0.
        /// </summary>
        private List<DYItemDTO> m_AllReward;
        /// <summary>
        /// One entry per reward, in the same order as m_AllReward, so index 0 holds the best reward
        /// and is revealed first.
        /// </summary>
        private List<DrawChipInfo> m_BoxUI_items;
        private int m_DrawType;
        private Transform m_CloseBox;
        /// <summary>
        /// Seconds between showing the closed box and opening it, set from m_MaxEffectQua so higher
        /// tiers wait longer (chip tier 3 waits 4 s, tier 1 waits 2 s). Tiers not listed in
        /// InitMaxEffectQua's switches leave it unchanged.
        /// </summary>
        private float m_DelayOpenDt;
        /// <summary>
        /// Next card for Open to reveal; ShowReward resets it to 0, and each non-skipped reveal
        /// advances it by one.
        /// </summary>
        private int m_CurIndex = 0;
        /// <summary>
        /// Set by the skip button and read only at the start of Open, so the card already animating
        /// finishes before the rest appear together.
        /// </summary>
        private bool IsSkipAni;
        /// <summary>
        /// Sorting order passed to every spawned effect; border effects use one above it so they
        /// draw over the card effects.
        /// </summary>
        private int m_Order = 36;

        [SerializeField]
        private RectTransform_Container m_closeNode;
        [SerializeField]
        private RectTransform_Container m_openNode;
        [SerializeField]
        private RectTransform_Image_Container m_box_open;
        [SerializeField]
        private RectTransform_Image_Container m_box_openDia;
        [SerializeField]
        private RectTransform_Image_Container m_equipBox_open;
        [SerializeField]
        private RectTransform_Image_Container m_equipBox_openDia;
        [SerializeField]
        private RectTransform_Container m_onceNode;
        [SerializeField]
        private RectTransform_DrawOnceChipUI_item_Container m_item;
        [SerializeField]
        private RectTransform_Container m_content1;
        [SerializeField]
        private RectTransform_Container m_content2;
        [SerializeField]
        private RectTransform_Container m_content3;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_close;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_skipAnim;
        [SerializeField]
        private RectTransform_Container m_PosMiddle;
        [SerializeField]
        private RectTransform_Container m_StartPos;
        [SerializeField]
        private RectTransform_Image_Container m_rewardNum10;
        [SerializeField]
        private RectTransform_Image_Container m_rewardNum3;
        
        public int DrawUIDrawType => m_DrawType;

        public RectTransform_Container closeNode => m_closeNode;
        public RectTransform_Container openNode => m_openNode;
        public RectTransform_Image_Container box_open => m_box_open;
        public RectTransform_Image_Container box_openDia => m_box_openDia;
        public RectTransform_Image_Container equipBox_open => m_equipBox_open;
        public RectTransform_Image_Container equipBox_openDia => m_equipBox_openDia;
        public RectTransform_Container onceNode => m_onceNode;
        public RectTransform_DrawOnceChipUI_item_Container item => m_item;
        public RectTransform_Container content1 => m_content1;
        public RectTransform_Container content2 => m_content2;
        public RectTransform_Container content3 => m_content3;
        public RectTransform_Button_Image_Container btn_close => m_btn_close;
        public RectTransform_Button_Image_Container btn_skipAnim => m_btn_skipAnim;
        public RectTransform_Container PosMiddle => m_PosMiddle;
        public RectTransform_Container StartPos => m_StartPos;
        public RectTransform_Image_Container rewardNum10 => m_rewardNum10;
        public RectTransform_Image_Container rewardNum3 => m_rewardNum3;

        /// <summary>
        /// Reward counts that get an extra quantity overlay and effect on Blue-or-lower cards: a
        /// count of exactly 10 uses m_rewardNum10 and E_xinpianpinzhi_1, exactly 3 uses
        /// m_rewardNum3 and E_xinpianpinzhi_0, and any other count gets neither.
        /// </summary>
        private int m_ChipOneGear = 10;
        private int m_ChipTwoGear = 3;

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            ChangeLanguage();
            // The skip button is switched on only long enough to rebuild its layout, so its size
            // is settled before PlayOpenBoxAni first shows it.
            m_btn_skipAnim.SetActive(true);
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_btn_skipAnim.rectTransform);
            m_btn_skipAnim.SetActive(false);

        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            m_btn_close.button.onClick.AddListener(TouchClose);
            // Skipping stops no running tween; it hides the button and leaves the flag for the
            // next Open call.
            m_btn_skipAnim.button.onClick.AddListener(() =>
            {
                IsSkipAni = true;
                m_btn_skipAnim.SetActive(false);
            });
        }

        public override void TouchClose()
        {
            // Only chip draws can open the ShopDrawTips follow-up, and it is opened before the
            // base close runs; equipment draws just close.
            switch (m_DrawType)
            {
                case DataMgr.DrawType.OnceDrawWeaponUpgradeProp:
                case DataMgr.DrawType.TenDrawWeaponUpgradeProp:
                case DataMgr.DrawType.AdDrawWeaponUpgradeProp:
                    if (Global.gApp.gSystemMgr.gShopDrawMgr.GetIsNowWeaponNeedWeaponUpgradeProp())
                    {
                        ShopDrawTips tipUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.ShopDrawTips) as ShopDrawTips;
                    
                        // The tip receives the shop manager's sorted reward list, not the
                        // reordered m_AllReward.
                        List<DYItemDTO> allReward = Global.gApp.gSystemMgr.gShopDrawMgr.GetSortReward();
                        tipUI.InitWeaponChipUI(allReward);
                    }
                    break;
            }
            base.TouchClose();
        }

        /// <summary>
        /// Entry point. The list must hold at least one reward, because InitMaxEffectQua reads
        /// index 0 first. InitMaxEffectQua must run first: InitItemCard needs the best reward at
        /// index 0, PlayCloseBoxAni needs m_MaxEffectQua, and the scheduled opening needs
        /// m_DelayOpenDt.
        /// </summary>
        public void ShowReward(List<DYItemDTO> itemDTOs, int drawType)
        {
            m_DrawType = drawType;
            m_AllReward = itemDTOs;
            m_CurIndex = 0;

            InitMaxEffectQua(m_AllReward);
            InitItemCard();
            PlayCloseBoxAni();
            // PlayOpenBoxAni fires after m_DelayOpenDt seconds, for example 3.5 s when the best
            // reward of a chip draw is Purple (tier 2).
            var delayCallBack = gameObject.AddComponent<DelayCallBack>();
            delayCallBack.SetAction(PlayOpenBoxAni, m_DelayOpenDt);
        }

        /// <summary>
        /// Advances the reveal by one step. It is re-entered through DelayOpen after each card
        /// finishes, so only one card animates at a time.
        /// </summary>
        private void Open()
        {
            if (IsSkipAni)
            {
                // Shows every card from m_CurIndex onward without tweens; earlier cards are
                // already revealed or still animating. This branch returns without calling
                // DelayOpen, which ends the chain.
                for (int i = m_CurIndex; i < m_BoxUI_items.Count; i++)
                {
                    int itemQua = m_BoxUI_items[i].ItemItem.GetBaseQuality();

                    var info = m_BoxUI_items[i];

                    // Loads only the 10_chixu_ effect, not the 10_chuxian_ effect that the
                    // animated path adds through LoadItemEffect.
                    UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/10_chixu_" + itemQua.ToString(),
                        m_BoxUI_items[i].DrawChip.Show.rectTransform, m_Order);
                    m_BoxUI_items[i].DrawChip.Show.SetActive(true);
                    // Blue-or-lower cards get only the quantity effect for counts of 3 or 10;
                    // higher cards get their quality border instead.
                    if (m_BoxUI_items[i].ItemItem.GetBaseQuality() <= RankId.Blue)
                    {
                        if (info.Num == m_ChipTwoGear)
                        {
                            UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/E_xinpianpinzhi_0",
                                info.DrawChip.Show.rectTransform, m_Order);
                        }
                        else if (info.Num == m_ChipOneGear)
                        {
                            UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/E_xinpianpinzhi_1",
                                info.DrawChip.Show.rectTransform, m_Order);
                        }
                    }
                    else
                    {
                        LoadItemBorderEffect(m_BoxUI_items[i].ItemItem.id, m_BoxUI_items[i].DrawChip.Show.rectTransform);
                    }
                    // Fits the card's effects to the card's mask, as the animated path does.
                    UiTools.AdapterMask(m_BoxUI_items[i].DrawChip.transform, m_BoxUI_items[i].DrawChip.Show.gameObject);
                }
                m_btn_close.rectTransform.DOScale(1f, 0.1f).SetDelay(0.6f);
                return;
            }
            if (m_CurIndex < m_BoxUI_items.Count)
            {
                // Quality picks the style: Blue or lower flies in from StartPos, and anything
                // higher gets the enlarged centre showcase.
                if (m_BoxUI_items[m_CurIndex].ItemItem.GetBaseQuality() <= RankId.Blue)
                {
                    NormalOpen(m_BoxUI_items[m_CurIndex]);
                }
                else
                {
                    HighQualityOpen(m_BoxUI_items[m_CurIndex]);
                }
                // Incremented right after the animation starts, so a skip pressed now leaves this
                // card out of the bulk reveal.
                m_CurIndex++;
            }
            else
            {
                // All cards are shown: the skip button hides, the close button scales in, and the
                // touch mask lifts 0.6 s later, in step with the close button's delay.
                m_btn_skipAnim.SetActive(false);
                m_btn_close.rectTransform.DOScale(1f, 0.1f).SetDelay(0.6f);
                var delayCallBack2 = gameObject.AddComponent<DelayCallBack>();
                delayCallBack2.SetAction(RemoveTouchMask, 0.6f);
            }
        }

        /// <summary>
        /// Reveals a Blue-or-lower card by flying a card effect from StartPos to its slot. A card
        /// with count 10 or 3 first shows its overlay for 1 s, then flies for 0.25 s, then waits
        /// 0.4 s in DelayOpen, so the next card starts 1.65 s later; other counts skip the overlay
        /// and take 0.65 s.
        /// </summary>
        private void NormalOpen(DrawChipInfo drawChipInfo)
        {
            var boxItem = drawChipInfo.DrawChip;
            var itemItem = drawChipInfo.ItemItem;

            float delayTime = 0;
            if (drawChipInfo.Num == m_ChipTwoGear)
            {
                delayTime = 1.0f;
                m_rewardNum3.gameObject.SetActive(true);
                UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/E_xinpianpinzhi_0", boxItem.Show.rectTransform, m_Order);
            }
            else if (drawChipInfo.Num == m_ChipOneGear)
            {
                delayTime = 1.0f;
                m_rewardNum10.gameObject.SetActive(true);
                UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/E_xinpianpinzhi_1", boxItem.Show.rectTransform, m_Order);
            }
            
            // Both overlays are hidden when the wait ends, whichever one was shown, so none stays
            // on screen for the next card.
            boxItem.gameObject.AddComponent<DelayCallBack>().SetAction(() =>
            {
                m_rewardNum3.gameObject.SetActive(false);
                m_rewardNum10.gameObject.SetActive(false);
                float fly_time = 0.35f;
                ShopDrawCardEffect cardEffect = gameObject.AddComponent<ShopDrawCardEffect>();
                cardEffect.DelayTime = 0.1f;
                cardEffect.FlyTime = fly_time - 0.1f;
                var transform = boxItem.rectTransform();
                cardEffect.CreateEffect(itemItem, StartPos.rectTransform.position, transform.gameObject, transform);
                // The face is shown FlyTime (0.25 s) after the fly starts, and only then are its
                // effects loaded and the next step scheduled.
                boxItem.gameObject.AddComponent<DelayCallBack>().SetAction(() =>
                {
                    
                    boxItem.Show.gameObject.SetActive(true);
                    LoadItemEffect(itemItem.id, boxItem.Show.rectTransform);
                    DelayOpen();
                }, cardEffect.FlyTime);
            }, delayTime);
        }

        /// <summary>
        /// Showcases a card above Blue. Its face starts at StartPos, moves to PosMiddle in 0.2 s,
        /// gains its border, grows to double size and shrinks back, and returns to its slot 0.8 s
        /// after starting; with DelayOpen's 0.4 s, the next card starts 1.2 s after this one
        /// begins.
        /// </summary>
        private void HighQualityOpen(DrawChipInfo drawChipInfo)
        {
            var boxItem = drawChipInfo.DrawChip;
            var itemItem = drawChipInfo.ItemItem;

            boxItem.Show.gameObject.SetActive(true);
            // Reparenting keeps world position, so localPosition is zeroed afterwards to place the
            // face exactly on StartPos.
            boxItem.Show.rectTransform.SetParent(StartPos.rectTransform);
            boxItem.Show.rectTransform.localPosition = Vector3.zero;
            boxItem.Show.rectTransform.DOMove(PosMiddle.rectTransform.position, 0.2f).OnComplete(delegate
            {
                LoadItemBorderEffect(itemItem.id, boxItem.Show.rectTransform);
                // The scale-up starts at once, while the scale-down and the move back both wait
                // 0.4 s, so the card holds at double size in the middle for 0.2 s.
                boxItem.Show.rectTransform.DOScale(2f, 0.2f);
                boxItem.Show.rectTransform.DOScale(Vector3.one, 0.2f).SetDelay(0.4f);
                boxItem.Show.rectTransform.DOMove(boxItem.transform.position, 0.2f).SetDelay(0.4f).OnComplete(
                    delegate
                    {
                        // The face goes back under its own card before its effects load, so
                        // particle layer, effects and mask follow the card slot.
                        boxItem.Show.rectTransform.SetParent(boxItem.transform);
                        UiTools.AdaptParticlesLayer(boxItem.Show.gameObject,
                            m_Order, false);
                        LoadItemEffect(itemItem.id, boxItem.Show.rectTransform);
                        DelayOpen();
                        UiTools.AdapterMask(boxItem.transform, boxItem.Show.gameObject);
                    });
            });
        }

        /// <summary>
        /// Each animated reveal ends here, and the 0.4 s wait keeps the chain going to the next
        /// card.
        /// </summary>
        private void DelayOpen()
        {
            var delayCallBack = gameObject.AddComponent<DelayCallBack>();
            delayCallBack.SetAction(Open, 0.4f);
        }

        /// <summary>
        /// Adds the 10_chixu_ and 10_chuxian_ effects for the item's base quality (quality 4 loads
        /// 10_chixu_4 and 10_chuxian_4). Only the first effect is fitted to the card mask.
        /// </summary>
        private void LoadItemEffect(int itemId, Transform parent)
        {
            DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
            int quality = itemItem.GetBaseQuality();
            var go = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/10_chixu_" + quality.ToString(), parent, m_Order);
            UiTools.AdapterMask(parent, go);
            UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/10_chuxian_" + quality.ToString(), parent, m_Order);
        }

        /// <summary>
        /// Adds a quality frame one sorting order above the card effects. Chip draws map quality to
        /// tier 1–3, so every chip passed here gets E_xinpianpinzhi_{tier}. Equipment gets
        /// E_zhuangbeipinzhi_4 or _5 only, which covers Purple items. Other draw types add nothing.
        /// </summary>
        private void LoadItemBorderEffect(int itemId, Transform parent)
        {
            DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
            int itemQua = itemItem.GetBaseQuality();
            int effectQua = 0;
            switch (m_DrawType)
            {
                case DataMgr.DrawType.OnceDrawWeaponUpgradeProp:
                case DataMgr.DrawType.TenDrawWeaponUpgradeProp:
                case DataMgr.DrawType.AdDrawWeaponUpgradeProp:
                    effectQua = GetChipEffectQua(itemQua);
                    if (effectQua >= 1)
                    {
                        UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/E_xinpianpinzhi_" + effectQua, parent, m_Order + 1);
                    }
                    break;

                case DataMgr.DrawType.OnceDrawEquip:
                case DataMgr.DrawType.TenDrawEquip:
                case DataMgr.DrawType.AdDrawEquip:
                    effectQua = GetEquipEffectQua(itemQua, itemItem);
                    if (effectQua > 3)
                    {
                        UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/E_zhuangbeipinzhi_" + effectQua,
                            parent, m_Order + 1);
                    }

                    break;
            }
        }

        /// <summary>
        /// Builds one pooled card per reward and lays the cards out in rows. A single reward goes
        /// to onceNode; otherwise indices 0–2 fill content1, 3–6 fill content2 and the rest fill
        /// content3, so a ten-card draw forms rows of 3, 4 and 3.
        /// </summary>
        private void InitItemCard()
        {
            m_BoxUI_items = new List<DrawChipInfo>();
            for (int i = 0; i < m_AllReward.Count; i++)
            {
                DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(m_AllReward[i].itemId);
				if (itemItem == null)
				{
                    Debug.LogError("itemCfg" + m_AllReward[i].itemId);
				}
                var boxCard = item.GetInstance();
                // Fills the Show node with the item and its count; NormalOpen, HighQualityOpen or
                // the skip branch activates it later.
                DYUIResCfg.GetItemCardNode(boxCard.Show.rectTransform).RefreshItemUI(itemItem.id, m_AllReward[i].num);
                m_BoxUI_items.Add(new DrawChipInfo(boxCard, itemItem, m_AllReward[i].num));

                if (m_AllReward.Count == 1)
                {
                    ItemSetParent(boxCard, onceNode.rectTransform);
                }
                else if (i < 3)
                {
                    ItemSetParent(boxCard, content1.rectTransform);
                }
                else if(i < 7)
                {
                    ItemSetParent(boxCard, content2.rectTransform);
                }
                else
                {
                    ItemSetParent(boxCard, content3.rectTransform);
                }
                boxCard.gameObject.SetActive(true);
                // Moving each card to last sibling keeps the cards in reward order within each
                // row.
                boxCard.transform.SetAsLastSibling();
            }
        }

        /// <summary>
        /// Reparents without keeping world position and resets local position and scale, so the
        /// card takes its placement from the row and not from the pool template.
        /// </summary>
        private void ItemSetParent(DrawOnceChipUI_item item, Transform parent)
        {
            item.transform.SetParent(parent, false);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Shows the closed-box node for this draw type and tier and spawns the box effect under
        /// it, with the particle child named after the tier enabled. For example, a paid chip draw
        /// at tier 2 uses chipNode/box_closeDia2, and an ad equipment draw at tier 4 uses
        /// equipNode/box_close4.
        /// </summary>
        private void PlayCloseBoxAni()
        {
            GameObject boxOpen = null;
            switch (m_DrawType)
            {
                case DataMgr.DrawType.OnceDrawWeaponUpgradeProp:
                case DataMgr.DrawType.TenDrawWeaponUpgradeProp:
                    m_CloseBox = closeNode.rectTransform.Find("chipNode/box_closeDia" + m_MaxEffectQua);
                    boxOpen = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/once/xinpian_box", m_CloseBox, m_Order);
                    break;
                case DataMgr.DrawType.AdDrawWeaponUpgradeProp:
                    m_CloseBox = closeNode.rectTransform.Find("chipNode/box_close" + m_MaxEffectQua);
                    boxOpen = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/once/xinpian_box", m_CloseBox, m_Order);
                    break;
                case DataMgr.DrawType.OnceDrawEquip:
                case DataMgr.DrawType.TenDrawEquip:
                    m_CloseBox = closeNode.rectTransform.Find("equipNode/box_closeDia" + m_MaxEffectQua);
                    boxOpen = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/once/zhuangbei_box", m_CloseBox, m_Order);
                    break;
                case DataMgr.DrawType.AdDrawEquip:
                    m_CloseBox = closeNode.rectTransform.Find("equipNode/box_close" + m_MaxEffectQua);
                    boxOpen = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/once/zhuangbei_box", m_CloseBox, m_Order);
                    break;
            }
            // m_CloseBox is set here only for the six draw types in the switch above.
            m_CloseBox.gameObject.SetActive(true);
            if (boxOpen != null)
            {
                var particlesRoot = boxOpen.transform.Find(m_MaxEffectQua.ToString());
                if (particlesRoot != null)
                {
                    particlesRoot.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Swaps the closed box for the open one and starts the reveal. The skip button appears
        /// only for ten-draws, and only when the shop manager allows skipping. Paid draws use the
        /// Dia nodes and ad draws the plain ones, mirroring PlayCloseBoxAni.
        /// </summary>
        private void PlayOpenBoxAni()
        {
            m_CloseBox.gameObject.SetActive(false);
            if (Global.gApp.gSystemMgr.gShopDrawMgr.CanSkip())
            {
                if (m_DrawType == DataMgr.DrawType.TenDrawEquip || m_DrawType == DataMgr.DrawType.TenDrawWeaponUpgradeProp) {
                    m_btn_skipAnim.gameObject.SetActive(true);
                }
            }
            GameObject boxOpen = null;
            switch (m_DrawType)
            {
                case DataMgr.DrawType.OnceDrawWeaponUpgradeProp:
                case DataMgr.DrawType.TenDrawWeaponUpgradeProp:
                    m_box_openDia.gameObject.SetActive(true);
                    boxOpen = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/once/xinpian_box_open",
                        m_box_openDia.rectTransform, m_Order);
                    break;
                case DataMgr.DrawType.AdDrawWeaponUpgradeProp:
                    m_box_open.gameObject.SetActive(true);
                    boxOpen = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/once/xinpian_box_open",
                        m_box_open.rectTransform, m_Order);
                    break;
                case DataMgr.DrawType.OnceDrawEquip:
                case DataMgr.DrawType.TenDrawEquip:
                    m_equipBox_openDia.gameObject.SetActive(true);
                    boxOpen = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/once/zhuangbei_box_open",
                        m_equipBox_openDia.rectTransform, m_Order);
                    break;
                case DataMgr.DrawType.AdDrawEquip:
                    m_equipBox_open.gameObject.SetActive(true);
                    boxOpen = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/once/zhuangbei_box_open",
                        m_equipBox_open.rectTransform, m_Order);
                    break;
            }

            if (boxOpen != null)
            {
                // Enables the particle child named after the tier, matching the closed box.
                var particlesRoot = boxOpen.transform.Find(m_MaxEffectQua.ToString()).gameObject;
                if (particlesRoot != null)
                {
                    particlesRoot.SetActive(true);
                }
            }
            // Reveals the first card right away; later cards come through DelayOpen.
            Open();
        }

        /// <summary>
        /// Picks the reward to open first and sets the box tier and opening delay. A reward
        /// replaces the current best when its base quality is higher or its rank is higher, and
        /// ties keep the earlier reward. For example, qualities 2, 4, 3 with equal ranks pick index
        /// 1, and the swap reorders the list to rewards 1, 0, 2.
        /// </summary>
        private void InitMaxEffectQua(List<DYItemDTO> itemDTOs)
        {
            int maxItemQua = -1;
            int itemIndex = 0;
            int curItemIndex = 0;
            // Read before the loop, so the list must not be empty.
            var allReward0 = itemDTOs[0];
            DYItemItem itemItem = null;
            foreach (DYItemDTO transInfo in itemDTOs)
            {
                DYItemItem itemItem2 = Global.gApp.gGameData.ItemDataN.Get(transInfo.itemId);
                int itemQua = itemItem2.GetBaseQuality();
                if (itemQua > maxItemQua)
                {
                    maxItemQua = itemQua;
                    
                    curItemIndex = itemIndex;
                    itemItem = itemItem2;
                }

                // Rank is compared on its own, so a higher-rank reward can take over despite a
                // lower quality, and maxItemQua then drops to that reward's quality.
                if (itemItem2.rank > itemItem.rank)
                {
                    maxItemQua = itemQua;
                    curItemIndex = itemIndex;
                    itemItem = itemItem2;
                }

                itemIndex++;
            }

            // A swap, not a shift: the old first reward moves to the winner's old position, and a
            // winner already at index 0 leaves the list as it was.
            itemDTOs[0] = itemDTOs[curItemIndex];
            itemDTOs[curItemIndex] = allReward0;

            switch (m_DrawType)
            {
                case DataMgr.DrawType.OnceDrawWeaponUpgradeProp:
                case DataMgr.DrawType.TenDrawWeaponUpgradeProp:
                case DataMgr.DrawType.AdDrawWeaponUpgradeProp:
                    m_MaxEffectQua = GetChipEffectQua(maxItemQua);
                    switch (m_MaxEffectQua)
                    {
                        case 1:
                            m_DelayOpenDt = 2f;
                            break;
                        case 2:
                            m_DelayOpenDt = 3.5f;
                            break;
                        case 3:
                            m_DelayOpenDt = 4f;
                            break;
                    }

                    break;

                case DataMgr.DrawType.OnceDrawEquip:
                case DataMgr.DrawType.TenDrawEquip:
                case DataMgr.DrawType.AdDrawEquip:
                    // Equipment passes the chosen item, so a Purple item of rank 2 reaches tier 5.
                    // An item above Purple gives tier 0, which matches no case and leaves
                    // m_DelayOpenDt as it was.
                    m_MaxEffectQua = GetEquipEffectQua(maxItemQua, itemItem);
                    switch (m_MaxEffectQua)
                    {
                        case 1:
                            m_DelayOpenDt = 1.5f;
                            break;
                        case 2:
                        case 3:
                            m_DelayOpenDt = 2f;
                            break;
                        case 4:
                            m_DelayOpenDt = 3.5f;
                            break;
                        case 5:
                            m_DelayOpenDt = 4f;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Chip tiers: Blue or lower is 1, up to Purple is 2, anything above is 3; this relies on
        /// RankId values rising in that order.
        /// </summary>
        private int GetChipEffectQua(int qua)
        {
            if (qua <= RankId.Blue)
            {
                return 1;
            }
            else if (qua <= RankId.Purple)
            {
                return 2;
            }
            else
            {
                return 3;
            }
        }
        /// <summary>
        /// After the base release, gives CommonUI a chance to start the Equip guide; nothing
        /// happens when CommonUI is not open.
        /// </summary>
        public override void Release()
        {
            base.Release();
            var commonUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI) as CommonUI;
            if (commonUI != null)
            {
                commonUI.TryStartGuid(DYGuidType.Equip, 4);

            }
        }

        /// <summary>
        /// Equipment tiers: White is 1, Green 2, Blue 3, Purple 4 or 5, and above Purple 0. Purple
        /// reaches 5 only when the item is present and its rank is 2; a null item or any other rank
        /// gives 4.
        /// </summary>
        private int GetEquipEffectQua(int qua, DYItemItem itemItem)
        {
            if (qua <= RankId.White)
            {
                return 1;
            }
            else if (qua <= RankId.Green)
            {
                return 2;
            }
            else if (qua <= RankId.Blue)
            {
                return 3;
            }
            else if (qua <= RankId.Purple)
            {
                if (itemItem == null)
                {
                    return 4;
                }

                if (itemItem.rank != 2)
                {
                    return 4;
                }

                return 5;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Destroys every card handed out by GetInstance for this panel.
        /// </summary>
        protected override void OnReleaseList()
        {
            item.ReleaseList();
        }

        /// <summary>
        /// Pool of reward cards cloned from the serialized template m_item. GetInstance reuses
        /// queued instances before cloning and records each card it hands out in mCachedList.
        /// CacheInstance returns a card to the queue, and ReleaseList destroys the recorded cards.
        /// </summary>
        [System.Serializable]
        public class RectTransform_DrawOnceChipUI_item_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private DrawOnceChipUI_item m_item;
            /// <summary>
            /// Created on the first CacheInstance call; holds hidden cards waiting for reuse.
            /// </summary>
            private Queue<DrawOnceChipUI_item> mCachedInstances;

            /// <summary>
            /// Cards currently handed out, not the idle queue; ReleaseList and the parameterless
            /// CacheInstanceList work from this list.
            /// </summary>
            [System.NonSerialized]
            public List<DrawOnceChipUI_item> mCachedList = new List<DrawOnceChipUI_item>();

            public GameObject gameObject => m_GameObject;
            public RectTransform rectTransform => m_rectTransform;
            public DrawOnceChipUI_item item => m_item;

            /// <summary>
            /// True for a real null and for an object that compares equal to null, as a destroyed
            /// Unity object does.
            /// </summary>
            private static bool IsMissing(DrawOnceChipUI_item instance)
            {
                return instance == null || instance.Equals(null);
            }

            public DrawOnceChipUI_item GetInstance(bool ignoreSibling = false)
            {
                DrawOnceChipUI_item instance = null;
                if (mCachedInstances != null)
                {
                    // Dequeues until a usable card turns up, dropping destroyed ones; if the queue
                    // runs out, a fresh clone is made below.
                    while (IsMissing(instance) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (IsMissing(instance))
                {
                    instance = Object.Instantiate(m_item);
                    instance.InternalInit();
                }

                Transform template = m_item.transform;
                Transform target = instance.transform;
                // Each card copies the template's parent and local transform. It sits directly
                // after the template unless ignoreSibling puts it last.
                target.SetParent(template.parent);
                target.localPosition = template.localPosition;
                target.localRotation = template.localRotation;
                target.localScale = template.localScale;
                if (ignoreSibling)
                {
                    target.SetAsLastSibling();
                }
                else
                {
                    target.SetSiblingIndex(template.GetSiblingIndex() + 1);
                }
                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }

            /// <summary>
            /// Returns false for a missing card or one already queued, so the queue never holds a
            /// card twice; otherwise hides and queues it.
            /// </summary>
            public bool CacheInstance(DrawOnceChipUI_item instance)
            {
                if (IsMissing(instance))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<DrawOnceChipUI_item>();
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
            /// Hides the container's own object, returns each card in the given list to the pool,
            /// and empties that list.
            /// </summary>
            public void CacheInstanceList(List<DrawOnceChipUI_item> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

            /// <summary>
            /// Same as the overload above, but for every handed-out card, clearing the record
            /// afterwards.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }

            /// <summary>
            /// Calls InternalRelease and then destroys each recorded card, skipping entries that
            /// compare equal to null.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var instance in mCachedList)
                {
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        Object.Destroy(instance.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }
    }
}
