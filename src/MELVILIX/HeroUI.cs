/*
 * Drives a hero selection screen that keeps one selected hero and redraws the panels around that
 * choice. InitOnceInfo wires the buttons, builds two parallel hero lists (a main list and a top
 * list whose position follows the main list every frame), sorts them, and selects the hero
 * currently in battle. Each new selection, whether at start or through OnSelectHero, refreshes two
 * parts of the screen. The action area shows one of: an equipped mark, a fight button, a diamond
 * purchase, a paid purchase or a lock text. The info area shows the 3D model with weapon and
 * armband, name, rank, bonus text, and either skill icons or a description. Hero-data,
 * battle-change and purchase messages re-sort or refresh these parts, and two nested containers
 * pool clones of the list item templates.
 */
using MELVILIX.DataMgr;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// Screen controller; all state below is per open screen, and most helpers read m_CurSelectHero
    /// and return false, zero or an empty string when it is null.
    /// </summary>
    public class HeroUI : DYBaseUI
    {
        /// <summary>
        /// Main-list entries, one per hero config with inList == 1; after FreshHeroList their order
        /// here matches their sibling order in the layout.
        /// </summary>
        private List<HeroUI_heroitem> m_AllHeroItem = new List<HeroUI_heroitem>();
        /// <summary>
        /// Top-list entries, filled in the same loop as m_AllHeroItem and sorted with the same
        /// comparer, so each hero has one entry in each list.
        /// </summary>
        private List<HeroUI_heroitemtop> m_AllHeroItemTop = new List<HeroUI_heroitemtop>();
        /// <summary>
        /// Selected main-list entry; stays null if no listed hero is in battle when the lists are
        /// built, until OnSelectHero sets one.
        /// </summary>
        private HeroUI_heroitem m_CurSelectHero;
        /// <summary>
        /// True while the skill icons are shown instead of the description; the cutover button
        /// reads it to switch to the other view.
        /// </summary>
        private bool m_IsShowInfoSkill;
        /// <summary>
        /// Assigned in Init before base.Init runs, because InitHeroList and SortHeroList query it
        /// and must not see null.
        /// </summary>
        private DYHeroMgr m_HeroMgr;
        /// <summary>
        /// Armband object created for the current model; FreshInfoNode destroys it before building
        /// the next model so only one exists at a time.
        /// </summary>
        private GameObject m_ArmbandObj;

        /// <summary>
        /// Parent of the hero's 3D preview; FreshInfoNode destroys all of its children before
        /// instantiating a new model.
        /// </summary>
        [SerializeField] private Transform_Container m_Model;
        [SerializeField] private RectTransform_Container m_Content;
        /// <summary>
        /// Pool wrapper around the main-list item template; GetInstance clones the template next to
        /// itself.
        /// </summary>
        [SerializeField] private RectTransform_HeroUI_heroitem_Container m_heroitem;
        /// <summary>
        /// The five noopen placeholders are kept after all hero entries by FreshHeroList, as are
        /// the five noopentop ones in the top list.
        /// </summary>
        [SerializeField] private RectTransform_Container m_noopen1;
        [SerializeField] private RectTransform_Container m_noopen2;
        [SerializeField] private RectTransform_Container m_noopen3;
        [SerializeField] private RectTransform_Container m_noopen4;
        [SerializeField] private RectTransform_Container m_noopen5;
        /// <summary>
        /// Its local position is overwritten every frame with Content's, so it has no scroll
        /// position of its own.
        /// </summary>
        [SerializeField] private RectTransform_Container m_TopContent;
        [SerializeField] private RectTransform_HeroUI_heroitemtop_Container m_heroitemtop;
        [SerializeField] private RectTransform_Container m_noopentop1;
        [SerializeField] private RectTransform_Container m_noopentop2;
        [SerializeField] private RectTransform_Container m_noopentop3;
        [SerializeField] private RectTransform_Container m_noopentop4;
        [SerializeField] private RectTransform_Container m_noopentop5;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_close;
        [SerializeField] private RectTransform_Container m_name1;
        [SerializeField] private RectTransform_Text_Container m_txt_heroName1;
        [SerializeField] private RectTransform_Image_Container m_img_rank1;
        [SerializeField] private RectTransform_Container m_skill;
        [SerializeField] private RectTransform_Image_Container m_buffNode;
        [SerializeField] private RectTransform_Container m_buffgroup;
        /// <summary>
        /// Five slot/icon pairs for skill icons; FreshInfoSkill fills slots 1 to n in order, except
        /// a single icon goes to slot 5.
        /// </summary>
        [SerializeField] private RectTransform_Image_Container m_BuffGroup1;
        [SerializeField] private RectTransform_Button_Image_Container m_BuffGroupIcon1;
        [SerializeField] private RectTransform_Image_Container m_BuffGroup2;
        [SerializeField] private RectTransform_Button_Image_Container m_BuffGroupIcon2;
        [SerializeField] private RectTransform_Image_Container m_BuffGroup3;
        [SerializeField] private RectTransform_Button_Image_Container m_BuffGroupIcon3;
        [SerializeField] private RectTransform_Image_Container m_BuffGroup4;
        [SerializeField] private RectTransform_Button_Image_Container m_BuffGroupIcon4;
        [SerializeField] private RectTransform_Image_Container m_buff5;
        [SerializeField] private RectTransform_Image_Container m_BuffGroup5;
        [SerializeField] private RectTransform_Button_Image_Container m_BuffGroupIcon5;
        [SerializeField] private RectTransform_Container m_desc;
        [SerializeField] private RectTransform_Text_Container m_herodesc;
        [SerializeField] private RectTransform_Button_Image_Container m_cutover;
        [SerializeField] private RectTransform_Container m_heroNode;
        [SerializeField] private RectTransform_Container m_fight_Node;
        /// <summary>
        /// Lock text, filled from the hero's unfinished condition tips; shown when the hero cannot
        /// be fought with or bought.
        /// </summary>
        [SerializeField] private RectTransform_Text_Container m_txt_lock;
        [SerializeField] private RectTransform_Image_Container m_txt_equipping;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_fight;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_fightgrey;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_purchas;
        [SerializeField] private RectTransform_Text_Container m_PurchasNum;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_pay;
        [SerializeField] private RectTransform_Text_Container m_payNum;
        [SerializeField] private RectTransform_Container m_name2;
        [SerializeField] private RectTransform_Image_Container m_img_rank;
        [SerializeField] private RectTransform_Text_Container m_txt_heroName2;
        /// <summary>
        /// Bonus text; when it is visible the name is written into name2's text, otherwise into
        /// name1's.
        /// </summary>
        [SerializeField] private RectTransform_Text_Container m_pro;
        [SerializeField] private RectTransform_Button_Image_Container m_img_exclamation;
        [SerializeField] private RectTransform_Container m_tips;
        [SerializeField] private RectTransform_Button_Image_Container m_TouchCloseMask;
        [SerializeField] private RectTransform_Image_Container m_tipsBG;
        /// <summary>
        /// Press-and-hold tooltip for a skill icon, moved next to the pressed slot on each press.
        /// </summary>
        [SerializeField] private RectTransform_Container m_SkillTipsNode;
        [SerializeField] private RectTransform_Image_Container m_SkillTipsLockNode;
        [SerializeField] private RectTransform_Text_Container m_BuffTipsTitle;
        [SerializeField] private RectTransform_Text_Container m_BuffTipsDec;

        /// <summary>
        /// Entry point: the hero manager is cached first, then base initialisation, language, menu
        /// tab and canvas distances follow. The value 11 is passed through as given.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            m_HeroMgr = Global.gApp.gSystemMgr.gHeroMgr;
            base.Init(name, info);
            ChangeLanguage();
            SetMenuTab(11);
            AdjustCanvasDis();
        }

        protected override void InitOnceInfo()
        {
            // Handler wiring comes before the list building below, so buttons already have
            // handlers when the first refresh shows them.
            base.InitOnceInfo();
            btn_close.SetOnClick(TouchClose);
            cutover.SetOnClick(OnClickCutoverBtn);
            img_exclamation.SetOnClick(OnClickExclamation);
            btn_fight.SetOnClick(OnClickFight);
            btn_purchas.SetOnClick(OnClickPurchas);
            btn_pay.SetOnClick(OnClickPay);
            TouchCloseMask.SetOnClick(OnClickExclamationMask);

            // Order matters: InitHeroList creates the entries and picks the fighting hero as
            // selection; FreshHeroList then sorts them; the two Fresh calls after it read that
            // selection.
            InitHeroList();
            FreshHeroList();
            FreshActionNode();
            FreshInfoNode();
            // 选中当前战斗中的角色
            SetItemSelect(m_CurSelectHero);
        }

        private void Update()
        {
            // Copies the main list's scroll offset to the top list each frame, so both lists move
            // together when the user scrolls Content.
            TopContent.rectTransform.localPosition = Content.rectTransform.localPosition;
        }

        private void InitHeroList()
        {
            // Templates are hidden so only the clones appear; GetInstance activates each clone it
            // returns.
            heroitem.gameObject.SetActive(false);
            heroitemtop.gameObject.SetActive(false);
            // Walks every hero config; only those with inList exactly 1 get entries, so any other
            // value keeps a hero off this screen.
            foreach (var heroItem in Global.gApp.gGameData.HeroDataN.items)
            {
                if (heroItem.inList == 1)
                {
                    // Each clone is inserted right after its template, so at this point they sit
                    // in reverse creation order; FreshHeroList fixes the order.
                    var item = heroitem.GetInstance();
                    m_AllHeroItem.Add(item);
                    item.InitUi(heroItem, this);
                    var itemTop = heroitemtop.GetInstance();
                    m_AllHeroItemTop.Add(itemTop);
                    itemTop.InitUi(heroItem, this);
                    // Selection is assigned on each match, so if the manager reported more than
                    // one fighting hero the last one in config order would be selected.
                    if (m_HeroMgr.IsFightHero(heroItem.id))
                    {
                        m_CurSelectHero = item;
                    }
                }
            }
        }

        public void FreshHeroList()
        {
            // Sorts with SortHeroList; List.Sort is not stable, so heroes equal on all three keys
            // may swap between calls.
            m_AllHeroItem.Sort((HeroUI_heroitem a, HeroUI_heroitem b) =>
            {
                return SortHeroList(a.GetData(), b.GetData());
            });
            for (int i = 0; i < m_AllHeroItem.Count; i++)
            {
                // Refreshes each entry and moves it to the end in sorted order, making sibling
                // order equal list order. Example: list [A, B, C] after sorting, with siblings C,
                // A, B: A moves last, then B, then C, giving A, B, C.
                m_AllHeroItem[i].FreshUi();
                m_AllHeroItem[i].transform.SetAsLastSibling();
            }

            m_AllHeroItemTop.Sort((HeroUI_heroitemtop a, HeroUI_heroitemtop b) =>
            {
                return SortHeroList(a.GetData(), b.GetData());
            });
            for (int i = 0; i < m_AllHeroItemTop.Count; i++)
            {
                m_AllHeroItemTop[i].FreshUi();
                m_AllHeroItemTop[i].transform.SetAsLastSibling();
            }
            
            // Placeholders are moved last after the heroes, so they always end the list however
            // many heroes there are.
            noopen1.rectTransform.SetAsLastSibling();
            noopen2.rectTransform.SetAsLastSibling();
            noopen3.rectTransform.SetAsLastSibling();
            noopen4.rectTransform.SetAsLastSibling();
            noopen5.rectTransform.SetAsLastSibling();
            
            noopentop1.rectTransform.SetAsLastSibling();
            noopentop2.rectTransform.SetAsLastSibling();
            noopentop3.rectTransform.SetAsLastSibling();
            noopentop4.rectTransform.SetAsLastSibling();
            noopentop5.rectTransform.SetAsLastSibling();
        }
        
        public void FreshActionNode()
        {
            // All five action widgets are hidden first, and the checks below run in priority
            // order, returning after the first match, so at most one widget is visible. If an
            // event unlock is finished but neither a diamond price nor a pay id is set, nothing is
            // shown.
            txt_lock.SetActive(false);
            txt_equipping.SetActive(false);
            btn_fight.SetActive(false);
            btn_purchas.SetActive(false);
            btn_pay.SetActive(false);
            // 已经在战斗了，显示图片
            if (CheckCurSelectItemIsFightHero())
            {
                // The fight check comes before the owned check, so a fighting hero that is also
                // owned shows the equipped mark, not the fight button.
                txt_equipping.SetActive(true);
                return;
            }
            // 已经解锁了，显示上阵按钮
            if (CheckCurSelectItemIsOwnedHero())
            {
                btn_fight.SetActive(true);
                return;
            }
            // 钻石购买
            if (CheckCurSelectItemIsDiamondBuy(out int diamondCount))
            {
                // Cost and colour come from the manager's diamond check; GetDiamondNumberColor
                // turns the number red when the player cannot afford it.
                btn_purchas.SetActive(true);
                PurchasNum.SetText(diamondCount);
                PurchasNum.SetTextColor(GetDiamondNumberColor(diamondCount));
                return;
            }
            // 活动解锁
            if (CheckCurSelectItemIsEventUnlock(out bool isEventOver))
            {
                // 未完成活动
                if (!isEventOver)
                {
                    // Event not finished: show the condition tips instead of any buy button.
                    txt_lock.SetActive(true);
                    txt_lock.SetText(GetCurSelectItemUnFinishTips());
                    return;
                }
                // 活动完成，钻石购买
                int unlockCount = GetEventUnlockDiamondCount();
                // Finished event with a positive diamond price reuses the diamond purchase button;
                // OnClickPurchas recomputes this same price when it is pressed.
                if (unlockCount > 0)
                {
                    btn_purchas.SetActive(true);
                    PurchasNum.SetText(unlockCount);
                    PurchasNum.SetTextColor(GetDiamondNumberColor(unlockCount));
                    return;
                }
                // 活动完成，商品id购买
                int payId = GetEventUnlockPayID(out float payPrice);
                // Otherwise a positive pay id shows the paid button with the product price, e.g.
                // pay id 12 with price 6 shows "6".
                if (payId > 0)
                {
                    btn_pay.SetActive(true);
                    payNum.SetText(payPrice.ToString());
                    return;
                }
            }
            // 其他情况不能购买，显示未解锁
            else
            {
                // Hero is neither fighting, owned, diamond-buyable nor event-unlockable; lock text
                // with its condition tips, which may be empty if it has no conditions.
                txt_lock.SetActive(true);
                txt_lock.SetText(GetCurSelectItemUnFinishTips());
            }
        }

        public void FreshInfoNode()
        {
            // Without a selection nothing in the info area is rebuilt, so it keeps whatever it
            // last showed.
            if (m_CurSelectHero == null)
            {
                return;
            }
            var heroItem = m_CurSelectHero.GetData();
            if (m_ArmbandObj != null)
            {
                // The armband is destroyed through its own reference and the field cleared before
                // the new one is created.
                Destroy(m_ArmbandObj);
                m_ArmbandObj = null;
            }
            // Destroy is deferred to the end of the frame, so childCount stays constant during the
            // loop and every old child is visited; the new model below shares the frame with them
            // until then.
            for (int i = 0; i < Model.transform.childCount; i++)
            {
                var obj = Model.transform.GetChild(i).gameObject;
                if (obj != null)
                {
                    Destroy(obj);
                }
            }
                
            // Instantiates the hero's UI prefab under Model, then hangs the equipped weapon's UI
            // prefab on the model child named "weapon_bip", whatever hero is shown.
            var heroModel = Global.gApp.gResMgr.InstantiateObj(heroItem.pathUI, Model.transform);
            Transform weaponParent = heroModel.transform.Find("weapon_bip");
            DYWeaponItemDTO dyWeaponItemDTO = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();
            DYWeaponCfgItem dyWeaponCfgItem = Global.gApp.gGameData.WeaponData.Get(dyWeaponItemDTO.Id);
            var gun = Global.gApp.gResMgr.InstantiateObj(dyWeaponCfgItem.weaponPrefabUI, weaponParent);
            // Puts the weapon on layer 5 as passed; the particle layer call at the end uses 60
            // likewise without further meaning here.
            gun.SetLayer(5);
            UpdateArmbandShow(heroModel);
            // Both rank icons are shown only for rank 2 or more, in whichever header is visible.
            img_rank.SetActive(heroItem.rank >= 2);
            img_rank1.SetActive(heroItem.rank >= 2);
            // The bonus text decides the header: with a bonus, name2 and the bonus line show;
            // without one, name1 shows alone.
            bool showBuffStr = GetCurSelectItemBuffStr(out string buffStr);
            pro.SetActive(showBuffStr);
            if (showBuffStr)
            {
                pro.SetText(buffStr);
            }
            name1.SetActive(!showBuffStr);
            name2.SetActive(showBuffStr);
            // Picks the Text component of the visible header so the name and its quality colour go
            // to the visible one.
            var txt = txt_heroName1.text;
            if (showBuffStr)
            {
                txt = txt_heroName2.text;
            }
            txt.SetText(heroItem.name.Localize());
            txt.color = DYColorUtil.GetQualityScheme1(heroItem.qua);
            // Only heroes with a positive skill group get the cutover toggle and the skill icon
            // view; all others always show the description.
            bool showBuff = heroItem.fightCiTiaoGroup > 0;
            cutover.SetActive(showBuff);
            if (showBuff)
            {
                FreshInfoSkill();
            }
            else
            {
                FreshInfoDesc();
            }
            UiTools.AdaptParticlesLayer(Model.gameObject, 60, false);
        }

        private void UpdateArmbandShow(GameObject heroModel)
        {
            // Reads the equipment at position 5; returns without an armband when nothing is
            // equipped there or its ShowModel is empty.
            EquipInfo armbandInfo = Global.gApp.gSystemMgr.gEquipMgr.GetEquipByPos(5);
            if (armbandInfo == null)
            {
                return;
            }
            if (armbandInfo.GetEquipItem().ShowModel.Equals(string.Empty))
            {
                return;
            }
            // Finds the first EquipBip under the new model; the null-conditional yields a null
            // transform when the model has none, and that null is passed on as the armband anchor.
            var armband = heroModel.gameObject.GetComponentInChildren<EquipBip>()?.transform;
            // Stored so the next FreshInfoNode can destroy it along with the old model.
            m_ArmbandObj = UiTools.GetArmbandForUI(armbandInfo.GetEquipItem().ShowModel, armband);
        }

        public void FreshInfoSkill()
        {
            if (m_CurSelectHero == null)
            {
                return;
            }
            // Sets the mode flag and swaps panels before filling slots, so the cutover toggle sees
            // the skill view as current.
            m_IsShowInfoSkill = true;
            skill.SetActive(true);
            desc.SetActive(false);
            // All five slots are hidden first; only those filled below are shown again, so a group
            // with no ids leaves every slot hidden.
            BuffGroup1.SetActive(false);
            BuffGroup2.SetActive(false);
            BuffGroup3.SetActive(false);
            BuffGroup4.SetActive(false);
            BuffGroup5.SetActive(false);
            // The skill group id comes from the selected hero and the icon ids from its group
            // config.
            int groupID = m_CurSelectHero.GetData().fightCiTiaoGroup;
            int[] citiaoIds = Global.gApp.gGameData.CitiaoGroupDataN.Get(groupID).citiaoitems;
            // Slot lists indexed by icon position; with five entries, indexes 0 to 4 exist, so a
            // group with more than five ids would throw an index exception in the loop.
            List<RectTransform_Image_Container> buffGroups = new List<RectTransform_Image_Container> {
                BuffGroup1, BuffGroup2, BuffGroup3, BuffGroup4, BuffGroup5 };
            List<RectTransform_Button_Image_Container> buffGroupIcons = new List<RectTransform_Button_Image_Container> {
                BuffGroupIcon1, BuffGroupIcon2, BuffGroupIcon3, BuffGroupIcon4, BuffGroupIcon5 };
            // A single icon uses slot 5 rather than slot 1; two or more icons fill slots 1, 2, and
            // so on, and a fifth icon also lands in slot 5.
            if (citiaoIds.Length == 1)
            {
                BuffGroup5.SetActive(true);
                var citiaoItem5 = Global.gApp.gGameData.CitiaoDataN.Get(citiaoIds[0]);
                BuffGroupIcon5.image.SetSprite(LoadSprite(citiaoItem5.citiaoIcon));
                // Handlers are assigned with =, replacing earlier ones, so repeated refreshes
                // never stack tooltip callbacks on a slot.
                BuffGroupIcon5.gameObject.GetComponent<ButtonOnPressed>().OnPointDown = () =>
                {
                    OnPressedDownSkillIcon(citiaoItem5, BuffGroup5.rectTransform);
                };
                BuffGroupIcon5.gameObject.GetComponent<ButtonOnPressed>().OnPointUp = OnPressedUpSkillIcon;
            }
            else
            {
                for (int i = 0; i < citiaoIds.Length; i++)
                {
                    // citiaoItem, buffGroup and buffGroupIcon are declared inside the loop body,
                    // so each lambda captures its own slot's values rather than the last
                    // iteration's.
                    var citiaoItem = Global.gApp.gGameData.CitiaoDataN.Get(citiaoIds[i]);
                    var buffGroup = buffGroups[i];
                    var buffGroupIcon = buffGroupIcons[i];
                    buffGroup.SetActive(true);
                    buffGroupIcon.gameObject.GetComponent<ButtonOnPressed>().OnPointDown = () =>
                    {
                        OnPressedDownSkillIcon(citiaoItem, buffGroup.rectTransform);
                    };
                    buffGroupIcon.gameObject.GetComponent<ButtonOnPressed>().OnPointUp = OnPressedUpSkillIcon;
                    buffGroupIcon.image.SetSprite(LoadSprite(citiaoItem.citiaoIcon));
                }
            }
        }

        public void FreshInfoDesc()
        {
            // Counterpart of FreshInfoSkill: clears the mode flag and shows the localized
            // description; unlike it, this method does not check m_CurSelectHero.
            m_IsShowInfoSkill = false;
            skill.SetActive(false);
            desc.SetActive(true);
            herodesc.SetText(m_CurSelectHero.GetData().desc.Localize());
        }

        private void SetItemSelect(HeroUI_heroitem heroItemUI)
        {
            // Matches entries by hero id rather than by reference, which lets a main-list entry
            // also mark the top-list entry for the same hero.
            for (int i = 0; i < m_AllHeroItem.Count; i++)
            {
                var item = m_AllHeroItem[i];
                if (heroItemUI.GetData().id == item.GetData().id)
                {
                    item.BeSelected();
                }
                else
                {
                    item.CancleSelect();
                }
            }

            for (int i = 0; i < m_AllHeroItemTop.Count; i++)
            {
                var item = m_AllHeroItemTop[i];
                if (heroItemUI.GetData().id == item.GetData().id)
                {
                    item.BeSelected();
                }
                else
                {
                    item.CancleSelect();
                }
            }

        }

        /// <summary>
        /// 左侧列表选中
        /// </summary>
        /// <param name="heroItemUI"></param>
        public void OnSelectHero(HeroUI_heroitem heroItemUI)
        {
            // Selection must change before the refreshes, since FreshActionNode and FreshInfoNode
            // both read m_CurSelectHero.
            m_CurSelectHero = heroItemUI;
            FreshActionNode();
            FreshInfoNode();
            SetItemSelect(heroItemUI);
        }

        private void OnClickCutoverBtn()
        {
            // Switches to whichever view is not showing, based on the flag the two Fresh methods
            // set.
            if (m_IsShowInfoSkill)
            {
                FreshInfoDesc();
            }
            else
            {
                FreshInfoSkill();
            }
        }

        /// <summary>
        /// buff说明
        /// </summary>
        private void OnClickExclamation()
        {
            // Shows the bonus explanation panel; the full-screen TouchCloseMask button hides it
            // again.
            tips.SetActive(true);
        }

        private void OnClickExclamationMask()
        {
            tips.SetActive(false);
        }

        private void OnClickFight()
        {
            if (m_CurSelectHero == null)
            {
                return;
            }
            // Only asks the manager to change the fighting hero; this method redraws nothing
            // itself.
            m_HeroMgr.SetFightHeroByID(m_CurSelectHero.GetData().id);
        }

        /// <summary>
        /// 钻石、福福点购买
        /// </summary>
        private void OnClickPurchas()
        {
            if (m_CurSelectHero == null)
            {
                return;
            }
            // Cost starts from the manager's diamond check; if that fails but the hero's event is
            // finished, the hero's price is used instead. Example: not diamond-buyable, event
            // done, price 300: cost becomes 300.
            bool isDiamondCost = CheckCurSelectItemIsDiamondBuy(out int cost);
            // 活动解锁完成购买
            if (!isDiamondCost && CheckCurSelectItemIsEventUnlock(out bool isEventOver))
            {
                // An unfinished event leaves isDiamondCost false, so the click does nothing.
                if (isEventOver)
                {
                    isDiamondCost = true;
                    cost = GetEventUnlockDiamondCount();
                }
            }
            if (isDiamondCost)
            {
                // Builds a diamond item request of the computed cost, with 41 passed as given; the
                // same request is checked and then deducted.
                var itemDto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, cost, 41);
                // 钻石不足
                if (!Global.gApp.gGameItemFactory.CanReduceItem(itemDto))
                {
                    // Too few diamonds: opens the diamond shop tips with OnBuySuccessed as
                    // callback, and the hero is not granted.
                    var buydmdtips = Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI, null) as BuyDiamondsTipsUI;
                    buydmdtips.SetAction(OnBuySuccessed);
                    return;
                }
                // 购买成功
                var heroItem = m_CurSelectHero.GetData();
                // Diamonds are deducted before AddHero grants the hero, then the new-hero popup
                // shows the hero's sameItem.
                Global.gApp.gGameItemFactory.ReduceItem(itemDto);
                m_HeroMgr.AddHero(heroItem.id);

                var getNewhero = Global.gApp.gUiMgr.OpenUI(DYUICfg.GetNewHeroUI, null) as GetNewHeroUI;
                getNewhero.RefreshUI(heroItem.sameItem);
            }
        }

        private void OnBuySuccessed()
        {
            // Re-runs the action refresh so the price colour is recomputed against the new diamond
            // balance.
            FreshActionNode();
        }

        private void OnClickPay()
        {
            if (m_CurSelectHero == null)
            {
                return;
            }
            // Starts the paid purchase for the selected hero; the result comes back through the
            // BuyHeroProductSucessOver message to OnPaySuccessed.
            m_HeroMgr.PurchaseHero(m_CurSelectHero.GetData());
        }

        private void OnPaySuccessed(int heroId)
        {
            // Looks the hero up by the id from the message, not by the current selection, which
            // may have changed while payment was in progress.
            var heroItem = Global.gApp.gGameData.HeroDataN.Get(heroId);

            var getNewhero = Global.gApp.gUiMgr.OpenUI(DYUICfg.GetNewHeroUI, null) as GetNewHeroUI;
            getNewhero.RefreshUI(heroItem.sameItem);
        }

        #region buff

        private void OnPressedDownSkillIcon(DYCitiaoItem citiaoItem, RectTransform citiaoUI)
        {
            // Shows the tooltip with the localized title and the description after
            // DYDataReplaceUtils placeholder replacement.
            SkillTipsNode.SetActive(true);
            BuffTipsTitle.SetText(citiaoItem.citiaoTips.Localize());
            BuffTipsDec.SetText(DYDataReplaceUtils.GetReplaceTips(citiaoItem.citiaoDesc));
            RectTransform parentRect = SkillTipsNode.rectTransform.parent.rectTransform();
            // Converts the pressed slot's world position into the tooltip parent's local space,
            // then lifts the tooltip 50 units; a slot at local (120, -40) puts it at (120, 10).
            Vector2 vector = UiTools.WorldToLocalPointInRectangle(citiaoUI.position, parentRect);
            SkillTipsNode.rectTransform.localPosition = new Vector3(vector.x, vector.y + 50, 0);
        }

        private void OnPressedUpSkillIcon()
        {
            // Release hides the tooltip, so it is visible only while an icon is held down.
            SkillTipsNode.SetActive(false);
        }

        #endregion buff

        /// <summary>
        /// 左遮罩显示， 左遮罩距离要进一步
        /// </summary>
        private void AdjustCanvasDis()
        {
            // Looks for direct children named Canvas2 and Canvas3; a missing child or one without
            // a Canvas is skipped. Each found canvas's plane distance drops by 2, e.g. 100 becomes
            // 98, and each call subtracts again.
            var Canvas2 = transform.Find("Canvas2");
            var Canvas3 = transform.Find("Canvas3");
            if (Canvas2 != null && Canvas2.TryGetComponent(out Canvas canvas2))
            {
                canvas2.planeDistance -= 2;
            }
            if (Canvas3 != null && Canvas3.TryGetComponent(out Canvas canvas3))
            {
                canvas3.planeDistance -= 2;
            }
        }

        /// <summary>
        /// 1.上阵英雄排序在最前面
        /// 2.解锁的英雄提前
        /// 3.其余按照order从低到高排序
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private int SortHeroList(DYHeroItem a, DYHeroItem b)
        {
            // Each key maps to 0 for yes and 1 for no, so subtracting puts "yes" first. Example: a
            // fighting, b not: 0 - 1 = -1, a first. Both owned and idle with order 3 and 7: 3 - 7
            // = -4, a first.
            var aFight = m_HeroMgr.IsFightHero(a.id) ? 0 : 1;
            var bFight = m_HeroMgr.IsFightHero(b.id) ? 0 : 1;
            var aOwed = m_HeroMgr.IsOwnedHero(a.id) ? 0 : 1;
            var bOwned = m_HeroMgr.IsOwnedHero(b.id) ? 0 : 1;
            if (aFight != bFight)
            {
                return aFight - bFight;
            }
            if (aOwed != bOwned)
            {
                return aOwed - bOwned;
            }
            return a.order - b.order;
        }

        // 选中的是战斗英雄
        private bool CheckCurSelectItemIsFightHero()
        {
            if (m_CurSelectHero == null)
            {
                return false;
            }
            // Compares the manager's current fight hero id with the selection's id, while
            // InitHeroList and SortHeroList use IsFightHero for the same question.
            return m_HeroMgr.GetCurFightHero() == m_CurSelectHero.GetData().id;
        }

        // 选中的是已经拥有的英雄
        private bool CheckCurSelectItemIsOwnedHero()
        {
            if (m_CurSelectHero == null)
            {
                return false;
            }
            // Ownership check delegated to the hero manager by id; false when nothing is selected.
            return m_HeroMgr.IsOwnedHero(m_CurSelectHero.GetData().id);
        }

        // 选中的是钻石可以购买的英雄
        private bool CheckCurSelectItemIsDiamondBuy(out int cost)
        {
            // cost is set to 0 up front so the out parameter is assigned on the null-selection
            // path too.
            cost = 0;
            if (m_CurSelectHero == null)
            {
                return false;
            }
            return m_HeroMgr.IsDiamondBuy(m_CurSelectHero.GetData(), out cost);
        }

        // 选中的是活动购买英雄，活动完成后的解锁方式
        private bool CheckCurSelectItemIsEventUnlock(out bool isEventOver)
        {
            // isEventOver is false unless the manager reports otherwise, and the return value says
            // whether the hero uses event unlocking at all.
            isEventOver = false;
            if (m_CurSelectHero == null)
            {
                return false;
            }
            var heroItem = m_CurSelectHero.GetData();
            return m_HeroMgr.IsEventUnlock(m_CurSelectHero.GetData(), out isEventOver);
        }

        // 活动完成后钻石解锁的数量
        private int GetEventUnlockDiamondCount()
        {
            if (m_CurSelectHero == null)
            {
                return 0;
            }
            var heroItem = m_CurSelectHero.GetData();
            // The hero's config price is the diamond cost after an event; callers treat 0 as no
            // diamond option.
            return heroItem.price;
        }

        // 活动完成后福福币解锁的商品ID
        private int GetEventUnlockPayID(out float payPrice)
        {
            // Returns 0 with payPrice 0 when the hero has no positive pay id; otherwise the price
            // comes from the FF_PayData entry for that id.
            payPrice = 0;
            if (m_CurSelectHero == null)
            {
                return 0;
            }
            var heroItem = m_CurSelectHero.GetData();
            int payId = 0;
            if (heroItem.payId > 0)
            {
                payId = heroItem.payId;
                var payItem = Global.gApp.gGameData.FF_PayData.Get(payId);
                payPrice = payItem.price;
            }
            return payId;
        }

        private Color GetDiamondNumberColor(int count)
        {
            // Builds the same diamond request as OnClickPurchas, so the red colour appears exactly
            // when that purchase would open the diamond shop instead.
            var curItemDto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, count, 41);
            if (!Global.gApp.gGameItemFactory.CanReduceItem(curItemDto))
            {
                return DYColorUtil.RedColor;
            }
            return DYColorUtil.CommonBtnColor;
        }

        public string GetUnFinishTips(DYHeroItem heroItem)
        {
            string tips = string.Empty;
            // Heroes without conditions get an empty string; otherwise the filter factory builds
            // text from the conditions and their tip keys.
            if (heroItem.getCondition.Length > 0)
            {
                tips = Global.gApp.gFilterFactory.GetUnFinishTips(heroItem.getCondition, heroItem.getConditiontips);
            }
            return tips;
        }

        private string GetCurSelectItemUnFinishTips()
        {
            // Empty string without a selection, so the lock text then shows nothing.
            if (m_CurSelectHero == null)
            {
                return string.Empty;
            }
            return GetUnFinishTips(m_CurSelectHero.GetData());
        }

        /// <summary>
        /// 获取需要显示的属性加成
        /// </summary>
        /// <param name="str"></param>
        /// <returns>false 显示战斗描述 true 显示属性描述</returns>
        private bool GetCurSelectItemBuffStr(out string str)
        {
            str = string.Empty;
            if (m_CurSelectHero == null)
            {
                return false;
            }
            var heroItem = m_CurSelectHero.GetData();
            // A bonus needs at least two getAtk values: the first selects the format, the second
            // is the amount. A first value of 0 formats the amount as is with tip 4004; any other
            // formats it times 100 with tip 4005, so 1 shows as 100.
            bool showBuffStr = heroItem.getAtk.Length >= 2;
            if (showBuffStr)
            {
                if (heroItem.getAtk[0] == 0)
                {
                    str = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(4004), heroItem.getAtk[1]);
                }
                else
                {
                    str = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(4005), heroItem.getAtk[1] * 100);
                }
            }
            return showBuffStr;
        }

        public bool IsCurSelectHero(int id)
        {
            // Lets other code ask whether a hero id is the current selection; false while nothing
            // is selected.
            if (m_CurSelectHero == null)
            {
                return false;
            }
            return m_CurSelectHero.GetData().id == id;
        }

        #region 注册事件

        protected override void RegEvent(bool addListener)
        {
            // addListener true subscribes, false unsubscribes, and the same three messages go
            // through both paths.
            base.RegEvent(addListener);

            RegUIEvent(MsgIds.HeroDataChange, OnHeroDataChange, addListener);
            RegUIEvent(MsgIds.HeroInBattleChange, OnHeroInBattleChangee, addListener);
            RegUIEvent<int>(MsgIds.BuyHeroProductSucessOver, OnPaySuccessed, addListener);
        }

        private void OnHeroDataChange()
        {
            // Re-sorts both lists and redraws the action area; the info area, model included, is
            // left unchanged.
            FreshHeroList();
            FreshActionNode();
        }

        private void OnHeroInBattleChangee()
        {
            // Forwards the battle change to every entry of both lists so each can update its own
            // display.
            for (int i = 0; i < m_AllHeroItem.Count; i++)
            {
                m_AllHeroItem[i].OnHeroInBattleChangee();
            }

            for (int i = 0; i < m_AllHeroItemTop.Count; i++)
            {
                m_AllHeroItemTop[i].OnHeroInBattleChange();
            }
        }

        #endregion 注册事件

        /// <summary>
        /// Read-only accessors over the serialized references; the rest of the class uses these
        /// rather than the fields.
        /// </summary>
        public Transform_Container Model { get { return m_Model; } }
        public RectTransform_Container Content { get { return m_Content; } }
        public RectTransform_HeroUI_heroitem_Container heroitem { get { return m_heroitem; } }
        public RectTransform_Container noopen1 { get { return m_noopen1; } }
        public RectTransform_Container noopen2 { get { return m_noopen2; } }
        public RectTransform_Container noopen3 { get { return m_noopen3; } }
        public RectTransform_Container noopen4 { get { return m_noopen4; } }
        public RectTransform_Container noopen5 { get { return m_noopen5; } }
        public RectTransform_Container TopContent { get { return m_TopContent; } }
        public RectTransform_HeroUI_heroitemtop_Container heroitemtop { get { return m_heroitemtop; } }
        public RectTransform_Container noopentop1 { get { return m_noopentop1; } }
        public RectTransform_Container noopentop2 { get { return m_noopentop2; } }
        public RectTransform_Container noopentop3 { get { return m_noopentop3; } }
        public RectTransform_Container noopentop4 { get { return m_noopentop4; } }
        public RectTransform_Container noopentop5 { get { return m_noopentop5; } }
        public RectTransform_Button_Image_Container btn_close { get { return m_btn_close; } }
        public RectTransform_Container name1 { get { return m_name1; } }
        public RectTransform_Text_Container txt_heroName1 { get { return m_txt_heroName1; } }
        public RectTransform_Image_Container img_rank1 { get { return m_img_rank1; } }
        public RectTransform_Container skill { get { return m_skill; } }
        public RectTransform_Image_Container buffNode { get { return m_buffNode; } }
        public RectTransform_Container buffgroup { get { return m_buffgroup; } }
        public RectTransform_Image_Container BuffGroup1 { get { return m_BuffGroup1; } }
        public RectTransform_Button_Image_Container BuffGroupIcon1 { get { return m_BuffGroupIcon1; } }
        public RectTransform_Image_Container BuffGroup2 { get { return m_BuffGroup2; } }
        public RectTransform_Button_Image_Container BuffGroupIcon2 { get { return m_BuffGroupIcon2; } }
        public RectTransform_Image_Container BuffGroup3 { get { return m_BuffGroup3; } }
        public RectTransform_Button_Image_Container BuffGroupIcon3 { get { return m_BuffGroupIcon3; } }
        public RectTransform_Image_Container BuffGroup4 { get { return m_BuffGroup4; } }
        public RectTransform_Button_Image_Container BuffGroupIcon4 { get { return m_BuffGroupIcon4; } }
        public RectTransform_Image_Container buff5 { get { return m_buff5; } }
        public RectTransform_Image_Container BuffGroup5 { get { return m_BuffGroup5; } }
        public RectTransform_Button_Image_Container BuffGroupIcon5 { get { return m_BuffGroupIcon5; } }
        public RectTransform_Container desc { get { return m_desc; } }
        public RectTransform_Text_Container herodesc { get { return m_herodesc; } }
        public RectTransform_Button_Image_Container cutover { get { return m_cutover; } }
        public RectTransform_Container heroNode { get { return m_heroNode; } }
        public RectTransform_Container fight_Node { get { return m_fight_Node; } }
        public RectTransform_Text_Container txt_lock { get { return m_txt_lock; } }
        public RectTransform_Image_Container txt_equipping { get { return m_txt_equipping; } }
        public RectTransform_Button_Image_Container btn_fight { get { return m_btn_fight; } }
        public RectTransform_Button_Image_Container btn_fightgrey { get { return m_btn_fightgrey; } }
        public RectTransform_Button_Image_Container btn_purchas { get { return m_btn_purchas; } }
        public RectTransform_Text_Container PurchasNum { get { return m_PurchasNum; } }
        public RectTransform_Button_Image_Container btn_pay { get { return m_btn_pay; } }
        public RectTransform_Text_Container payNum { get { return m_payNum; } }
        public RectTransform_Container name2 { get { return m_name2; } }
        public RectTransform_Image_Container img_rank { get { return m_img_rank; } }
        public RectTransform_Text_Container txt_heroName2 { get { return m_txt_heroName2; } }
        public RectTransform_Text_Container pro { get { return m_pro; } }
        public RectTransform_Button_Image_Container img_exclamation { get { return m_img_exclamation; } }
        public RectTransform_Container tips { get { return m_tips; } }
        public RectTransform_Button_Image_Container TouchCloseMask { get { return m_TouchCloseMask; } }
        public RectTransform_Image_Container tipsBG { get { return m_tipsBG; } }
        public RectTransform_Container SkillTipsNode { get { return m_SkillTipsNode; } }
        public RectTransform_Image_Container SkillTipsLockNode { get { return m_SkillTipsLockNode; } }
        public RectTransform_Text_Container BuffTipsTitle { get { return m_BuffTipsTitle; } }
        public RectTransform_Text_Container BuffTipsDec { get { return m_BuffTipsDec; } }

        protected override void OnReleaseList()
        {
            // Destroys every clone both pools have handed out through GetInstance.
            heroitem.ReleaseList();
            heroitemtop.ReleaseList();
        }

        /// <summary>
        /// Serializable so Unity fills the template references; keeps a queue of hidden reusable
        /// clones and a list of every clone handed out.
        /// </summary>
        [System.Serializable]
        public class RectTransform_HeroUI_heroitem_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private HeroUI_heroitem m_heroitem;
            /// <summary>
            /// Reusable hidden clones, created only when the first instance is cached.
            /// </summary>
            private Queue<HeroUI_heroitem> mCachedInstances;

            /// <summary>
            /// Every instance returned by GetInstance, whether new or reused; not serialized, so it
            /// exists only at runtime.
            /// </summary>
            [System.NonSerialized]
            public List<HeroUI_heroitem> mCachedList = new List<HeroUI_heroitem>();

            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public HeroUI_heroitem heroitem { get { return m_heroitem; } }

            public HeroUI_heroitem GetInstance(bool ignoreSibling = false)
            {
                HeroUI_heroitem instance = null;
                if (mCachedInstances != null)
                {
                    // Dequeues until a live instance is found; instance.Equals(null) is true for a
                    // destroyed Unity object, and destroyed ones are dropped from the queue.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null || instance.Equals(null))
                {
                    // Only brand-new clones get InternalInit; reused instances skip it.
                    instance = Object.Instantiate(m_heroitem);
                    instance.InternalInit();
                }
                Transform template = m_heroitem.transform;
                Transform target = instance.transform;
                // The clone takes the template's parent and local transform, so it appears where
                // the template sits.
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
                    // Inserts right after the template: a template at index 0 puts each new clone
                    // at index 1, pushing earlier clones down.
                    target.SetSiblingIndex(template.GetSiblingIndex() + 1);
                }
                instance.gameObject.SetActive(true);
                // Recorded even when reused, so ReleaseList and CacheInstanceList() can later find
                // it.
                mCachedList.Add(instance);
                return instance;
            }

            public bool CacheInstance(HeroUI_heroitem instance)
            {
                // Returns false for null or destroyed instances and for ones already queued, so no
                // instance is enqueued twice; otherwise it hides and queues it.
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<HeroUI_heroitem>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<HeroUI_heroitem> instanceList)
            {
                // Hides this container's own GameObject, caches every instance of the given list,
                // then empties that list; mCachedList is not changed.
                gameObject.SetActive(false);
                foreach (var item in instanceList)
                {
                    CacheInstance(item);
                }
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                // Same as the overload but for every instance handed out; clearing mCachedList
                // afterwards means ReleaseList will not destroy them.
                gameObject.SetActive(false);
                foreach (var item in mCachedList)
                {
                    CacheInstance(item);
                }
                mCachedList.Clear();
            }

            public void ReleaseList()
            {
                // Calls InternalRelease then destroys each handed-out instance still alive;
                // instances that are only in the reuse queue are not destroyed here.
                foreach (var item in mCachedList)
                {
                    if (item != null)
                    {
                        item.InternalRelease();
                        Object.Destroy(item.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }

        /// <summary>
        /// Same pooling as the main-list container, applied to the top-list item template.
        /// </summary>
        [System.Serializable]
        public class RectTransform_HeroUI_heroitemtop_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private HeroUI_heroitemtop m_heroitemtop;
            private Queue<HeroUI_heroitemtop> mCachedInstances;

            [System.NonSerialized]
            public List<HeroUI_heroitemtop> mCachedList = new List<HeroUI_heroitemtop>();

            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public HeroUI_heroitemtop heroitemtop { get { return m_heroitemtop; } }

            /// <summary>
            /// Same reuse rules: skip destroyed queued instances, clone and InternalInit only when
            /// none is left, insert after the template unless ignoreSibling.
            /// </summary>
            public HeroUI_heroitemtop GetInstance(bool ignoreSibling = false)
            {
                HeroUI_heroitemtop instance = null;
                if (mCachedInstances != null)
                {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null || instance.Equals(null))
                {
                    instance = Object.Instantiate(m_heroitemtop);
                    instance.InternalInit();
                }
                Transform template = m_heroitemtop.transform;
                Transform target = instance.transform;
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
            /// Rejects null, destroyed or already-queued instances; otherwise hides and enqueues,
            /// returning true.
            /// </summary>
            public bool CacheInstance(HeroUI_heroitemtop instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<HeroUI_heroitemtop>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<HeroUI_heroitemtop> instanceList)
            {
                // Hides the container, caches the given instances and empties the list passed in.
                gameObject.SetActive(false);
                foreach (var item in instanceList)
                {
                    CacheInstance(item);
                }
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                // Caches every handed-out instance and clears the record, so a later ReleaseList
                // destroys none of them.
                gameObject.SetActive(false);
                foreach (var item in mCachedList)
                {
                    CacheInstance(item);
                }
                mCachedList.Clear();
            }

            public void ReleaseList()
            {
                // Releases and destroys each live handed-out instance, then forgets them all.
                foreach (var item in mCachedList)
                {
                    if (item != null)
                    {
                        item.InternalRelease();
                        Object.Destroy(item.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }
    }
}
