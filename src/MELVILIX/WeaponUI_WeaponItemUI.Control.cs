/*
 * Drives one weapon card in the weapon screen. Init binds the weapon config, its item config and
 * the owned-weapon record, wires the button handlers, and must run first because the other methods
 * read fields only it sets. FreshUi redraws the card in one of three states, chosen by whether the
 * weapon manager returns a record and by its State. Level-up, one-key level-up and diamond
 * purchase spend currency, change the weapon through the manager, then ask the parent WeaponUI to
 * refresh. Update hides the one-key button after a timeout and ticks the trigger-gift countdown
 * each frame, while a nested container pools the star icons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    public partial class WeaponUI_WeaponItemUI
    {
        /// <summary>
        /// Widget references assigned in the Inspector. Each wraps a RectTransform plus the
        /// component named in its type, and the read-only properties near the end of the class
        /// expose them.
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_Item;
        [SerializeField]
        private RectTransform_Image_Container m_EquipBg;
        [SerializeField]
        private RectTransform_Button_Image_Container m_EquipBtn;
        [SerializeField]
        private RectTransform_Image_Container m_WeaponBg;
        [SerializeField]
        private RectTransform_Container m_EffectPos;
        [SerializeField]
        private RectTransform_Image_Container m_WeaponIcon;
        [SerializeField]
        private RectTransform_Text_Container m_WeaponNameTxt;
        [SerializeField]
        private RectTransform_Container m_quaNumNode;
        [SerializeField]
        private RectTransform_WeaponUI_WeaponItemUI_star_Container m_star;
        [SerializeField]
        private RectTransform_Image_Container m_NewIMG;
        [SerializeField]
        private RectTransform_Image_Container m_Rank;
        [SerializeField]
        private RectTransform_Container m_Equip;
        [SerializeField]
        private RectTransform_Container m_Equiptexiao;
        [SerializeField]
        private RectTransform_Container m_LV;
        [SerializeField]
        private RectTransform_Text_Container m_WeaponLvTxt;
        [SerializeField]
        private RectTransform_Container m_Atk;
        [SerializeField]
        private RectTransform_Text_Container m_Param1Txt;
        [SerializeField]
        private RectTransform_Container m_Buttons;
        [SerializeField]
        private RectTransform_Button_Image_Container m_UpBtn;
        [SerializeField]
        private RectTransform_Image_Container m_UpGrayBtn;
        [SerializeField]
        private RectTransform_Text_Container m_CmNum;
        [SerializeField]
        private RectTransform_Image_Container m_CmIcon;
        [SerializeField]
        private RectTransform_Text_Container m_dotxt;
        [SerializeField]
        private RectTransform_Text_Container m_MaxTxt;
        [SerializeField]
        private RectTransform_Text_Container m_qualityMaxTxt;
        [SerializeField]
        private RectTransform_Container m_WeaponUp;
        [SerializeField]
        private RectTransform_Button_Image_Container m_RankUp;
        [SerializeField]
        private RectTransform_Button_Image_Container m_RankUpGray;
        [SerializeField]
        private RectTransform_Text_Container m_RankUpText;
        [SerializeField]
        private RectTransform_Image_Container m_WeaponQualityUp;
        [SerializeField]
        private RectTransform_Text_Container m_rankMaxTxt;
        [SerializeField]
        private RectTransform_Button_Image_Container m_UpBtnonekey;
        [SerializeField]
        private RectTransform_Text_Container m_UpBtnoneLvtxt;
        [SerializeField]
        private RectTransform_Text_Container m_txt_OpenPass;
        [SerializeField]
        private RectTransform_Button_Image_Container m_skill1;
        [SerializeField]
        private RectTransform_Image_Container m_img_skill1qua;
        [SerializeField]
        private RectTransform_Image_Container m_img_skill1icon;
        [SerializeField]
        private RectTransform_Image_Container m_img_skill1lock;
        [SerializeField]
        private RectTransform_Image_Container m_img_skill1gray;
        [SerializeField]
        private RectTransform_Button_Image_Container m_skill2;
        [SerializeField]
        private RectTransform_Image_Container m_img_skill2qua;
        [SerializeField]
        private RectTransform_Image_Container m_img_skill2icon;
        [SerializeField]
        private RectTransform_Image_Container m_img_skill2lock;
        [SerializeField]
        private RectTransform_Image_Container m_img_skill2gray;
        [SerializeField]
        private RectTransform_Button_Image_Container m_skill3;
        [SerializeField]
        private RectTransform_Image_Container m_img_skill3qua;
        [SerializeField]
        private RectTransform_Image_Container m_img_skill3icon;
        [SerializeField]
        private RectTransform_Image_Container m_img_skill3lock;
        [SerializeField]
        private RectTransform_Image_Container m_img_skill3gray;
        [SerializeField]
        private RectTransform_Button_Image_Container m_giftBtn;
        [SerializeField]
        private RectTransform_Image_Container m_img_gift;
        [SerializeField]
        private RectTransform_Text_Container m_gifttime;
        [SerializeField]
        private RectTransform_Image_Container m_notOpen;
        [SerializeField]
        private RectTransform_Container m_ClickUnlock;
        [SerializeField]
        private RectTransform_Button_Image_Container m_Purchas;
        [SerializeField]
        private RectTransform_Text_Container m_PurchasCmNum;
        [SerializeField]
        private RectTransform_Image_Container m_PurchasCmIcon;
        [SerializeField]
        private RectTransform_Text_Container m_Purchasdotxt;
        [SerializeField]
        private RectTransform_Container m_texiao_jiesuo;
        [SerializeField]
        private RectTransform_Container m_texiao_jiesuo1;

        public Animator Animator
        {
            get { return m_Animator; }
        }

        /// <summary>
        /// This is null while the weapon manager has no record for this weapon id. FreshUi and
        /// OnEquipWeaponChanged fetch it again, so any other read sees the value from the last of
        /// those calls.
        /// </summary>
        public DYWeaponItemDTO WeaponItemDTO
        {
            get { return m_WeaponItemDTO; }
        }

        public DYWeaponCfgItem WeaponCfgItem
        {
            get { return m_WeaponCfgItem; }
        }

        public DYItemItem ItemCfg
        {
            get { return m_ItemCfg; }
        }

        /// <summary>
        /// Prepares a card, possibly one being reused, for a given weapon config. The weapon config
        /// id is used as the item id and as the weapon manager key, so all three lookups refer to
        /// the same weapon. It does not draw the state-dependent widgets; FreshUi does that.
        /// </summary>
        public void Init(WeaponUI weaponUI, DYWeaponCfgItem weaponCfgItem, int uiIndex)
        {
            // Clears any pending equip animation left from a previous weapon shown on this reused
            // card.
            m_IsNewEquip = false;
            m_Animator = GetComponent<Animator>();
            m_WeaponUI = weaponUI;
            m_WeaponCfgItem = weaponCfgItem;
            m_ItemCfg = Global.gApp.gGameData.ItemDataN.Get(weaponCfgItem.id);
            m_UiIndex = uiIndex;
            m_WeaponMgr = Global.gApp.gSystemMgr.gWeaponMgr;
            // This is null when the weapon is not owned. FreshUi treats that as its first, locked
            // branch.
            m_WeaponItemDTO = m_WeaponMgr.GetItemById(m_WeaponCfgItem.id);
            gameObject.SetActive(true);
            m_WeaponBg.gameObject.SetActive(true);
            // Moves the card after its siblings, so cards initialised later appear later in the
            // parent's order.
            transform.SetAsLastSibling();
            m_WeaponIcon.image.sprite = LoadSprite(m_WeaponCfgItem.icon);
            // The rank badge appears only for items of rank 2 or more; rank 0 or 1 hides it.
            m_Rank.gameObject.SetActive(m_ItemCfg.rank >= 2);
            m_UpBtnonekey.gameObject.SetActive(false);
            // Each onClick is cleared before a listener is added, so calling Init again on the
            // same card does not stack duplicate handlers.
            m_EquipBtn.button.onClick.RemoveAllListeners();
            m_EquipBtn.button.onClick.AddListener(OnWeaponInfoBtn);
            m_RankUp.button.onClick.RemoveAllListeners();
            m_RankUp.button.onClick.AddListener(OnBtnWeaponQualityLvUp);

            m_UpBtnonekey.button.onClick.RemoveAllListeners();
            m_UpBtnonekey.button.onClick.AddListener(OnUpBtnonekey);
            m_giftBtn.button.onClick.RemoveAllListeners();
            m_giftBtn.button.onClick.AddListener(OnGiftBtn);

            m_Purchas.button.onClick.RemoveAllListeners();
            m_Purchas.button.onClick.AddListener(OnPurchasBtn);

            // The purchase button always prices in diamonds, so its currency icon comes from the
            // diamond item's config.
            var itemCfg = Global.gApp.gGameData.ItemDataN.Get(DYSpecialItemIdConstVal.Diamond);

            m_PurchasCmIcon.image.sprite = LoadSprite(itemCfg.image_grow);

            // Outside the WeaponUp guide, the level-up button uses ButtonOnPressed's PressAction.
            // While that guide matches, it uses a plain onClick listener instead.
            if (!Global.gApp.gSystemMgr.gGuideMgr.MatchGuid(DYGuidType.WeaponUp))
            {
                m_UpBtn.gameObject.GetComponent<ButtonOnPressed>().PressAction = OnBtnWeaponLvlUp;
            }
            else
            {
                m_UpBtn.button.onClick.AddListener(OnBtnWeaponLvlUp);
            }

            // Pressing a skill icon shows the shared tooltip in WeaponUI, and releasing the press
            // hides it again.
            m_skill1.gameObject.GetComponent<ButtonOnPressed>().OnPointDown = OnSkill1PointDown;
            m_skill1.gameObject.GetComponent<ButtonOnPressed>().OnPointUp = OnSkill1PointUp;
            m_skill2.gameObject.GetComponent<ButtonOnPressed>().OnPointDown = OnSkill2PointDown;
            m_skill2.gameObject.GetComponent<ButtonOnPressed>().OnPointUp = OnSkill2PointUp;
            m_skill3.gameObject.GetComponent<ButtonOnPressed>().OnPointDown = OnSkill3PointDown;
            m_skill3.gameObject.GetComponent<ButtonOnPressed>().OnPointUp = OnSkill3PointUp;

        }

        /// <summary>
        /// Runs every frame while the card is active, so its lookups repeat for every visible card.
        /// </summary>
        private void Update()
        {
            // The one-key level-up button hides itself 5 seconds after CheckOneKeyLvUp stamped
            // m_OneKeyToLvTime. For example, if it was shown at Time.time 12.0, it hides on the
            // first frame after 17.0.
            if (m_UpBtnonekey.gameObject.activeInHierarchy && Time.time - m_OneKeyToLvTime > 5)
            {
                m_UpBtnonekey.gameObject.SetActive(false);
            }

            var weaponTriggerGift = Global.gApp.gSystemMgr.gTriggerGiftPackMgr.GetWeaponTriggerGift(m_WeaponCfgItem.id); //获取武器触发礼包
            // The gift button's visibility follows the trigger gift's presence every frame, so it
            // appears or vanishes without a FreshUi call.
            m_giftBtn.gameObject.SetActive(weaponTriggerGift != null);
            if (weaponTriggerGift != null)
            {
                var now_time = DateTimeUtil.GetMills(System.DateTime.Now);  //当前时间
                var cfg = Global.gApp.gGameData.TriggerGiftPack.Get(weaponTriggerGift.Id);
                // The configured countdown is treated as minutes and scaled by the two
                // DateTimeUtil factors into the millisecond unit of StartTime and now_time. The
                // label then shows endTime minus now.
                var endTime = weaponTriggerGift.StartTime + cfg.countdown * DateTimeUtil.m_Minute_Secs * DateTimeUtil.m_Sec_Mills;
                m_gifttime.text.text = Global.gApp.gGameData.GetTimeLongInCurLanguageOut(endTime - now_time);
            }
        }

        /// <summary>
        /// Redraws the whole card from the current manager data. There are three cases: no record
        /// (locked, with the unlock condition or a purchase price), a record with State 0 (owned
        /// but waiting for a tap to activate), and any other State (active, with level, cost,
        /// rank-up and equip widgets). The stars are redrawn afterwards in every case.
        /// </summary>
        public void FreshUi()
        {
            m_WeaponItemDTO = m_WeaponMgr.GetItemById(m_WeaponCfgItem.id);
            // The purchase button starts hidden. It is shown again only by the DIAMONDBUY branch
            // or by UpdateWeaponLockTip.
            Purchas.gameObject.SetActive(false);
            // For a weapon that is not owned, quality comes from the item config, because there is
            // no record to read it from.
            if (m_WeaponItemDTO == null)
            {
                m_EquipBg.gameObject.SetActive(false);
                m_WeaponBg.image.sprite = LoadSprite(DYUIResCfg.GetWeaponRank(m_ItemCfg.GetUIShowQuality()));
                m_Equip.gameObject.SetActive(false);
                m_NewIMG.gameObject.SetActive(false);
                m_UpBtn.gameObject.SetActive(false);
                m_RankUp.gameObject.SetActive(false);
                m_texiao_jiesuo1.gameObject.SetActive(false);
                m_notOpen.gameObject.SetActive(true);
                m_WeaponNameTxt.text.text = m_WeaponCfgItem.GetStarName(0);
                // A weapon that is not owned shows level 1 and the attack it would have at level 1
                // and base quality.
                m_WeaponLvTxt.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(3035), 1);
                m_Param1Txt.text.text = UiTools.FormateMoney(m_WeaponMgr.GetWeaponAtk(m_WeaponCfgItem, m_ItemCfg.qua, 1));

                // unlock[0] selects how the weapon is unlocked. For DIAMONDBUY, unlock[1] is the
                // diamond price shown here and charged later by OnPurchasBtn.
                if (DYFilterTypeConstVal.DIAMONDBUY == m_WeaponCfgItem.unlock[0])
                {
                    m_txt_OpenPass.gameObject.SetActive(false);
                    Purchas.gameObject.SetActive(true);
                    var item = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, m_WeaponCfgItem.unlock[1], 25);
                    m_PurchasCmNum.text.text = UiTools.FormateMoney(m_WeaponCfgItem.unlock[1]);
                    // The price turns red when the player cannot currently pay that many diamonds.
                    m_PurchasCmNum.text.color = Global.gApp.gGameItemFactory.CanReduceItem(item) ? DYColorUtil.CommonBtnColor : DYColorUtil.RedColor;
                }
                else if (DYFilterTypeConstVal.SEVEN_QUEST == m_WeaponCfgItem.unlock[0])
                {
                    // The seven-quest, weapon-pay and lottery unlock types share
                    // UpdateWeaponLockTip. Each passes its own condition, which decides between
                    // showing a purchase price and showing the unlock tip.
                    UpdateWeaponLockTip(Global.gApp.gSystemMgr.gSevenQuestMgr.SystemIsEnd());
                }
                else if (DYFilterTypeConstVal.WeaponPay == m_WeaponCfgItem.unlock[0])
                {
                    var cfg = Global.gApp.gSystemMgr.gWeaponPayMgr.GetOverWeaponPayItem(m_WeaponCfgItem);
                    UpdateWeaponLockTip(cfg != null);
                }
                else if (DYFilterTypeConstVal.LotteryEvent == m_WeaponCfgItem.unlock[0])
                {
                    UpdateWeaponLockTip(Global.gApp.gSystemMgr.gLotteryDataMgr.CheckOpenOrOver());
                }
                else
                {
                    // Any other unlock type shows only the text from the filter factory, built
                    // from the unlock array and its tip keys.
                    m_txt_OpenPass.text.text = Global.gApp.gFilterFactory.GetUnFinishTips(m_WeaponCfgItem.unlock, m_WeaponCfgItem.unlockTips);
                    m_txt_OpenPass.gameObject.SetActive(true);
                }

                m_ClickUnlock.gameObject.SetActive(false);
                m_texiao_jiesuo.gameObject.SetActive(false);
                m_WeaponNameTxt.text.color = DYColorUtil.GetQualityScheme1(m_ItemCfg.GetUIShowQuality());
                // Skill locks compare against the base quality from the item config.
                UpdateSkillUiInfo(m_ItemCfg.qua);
            }
            else if (m_WeaponItemDTO.State == 0)
            {
                m_EquipBg.gameObject.SetActive(false);
                m_WeaponBg.image.sprite = LoadSprite(DYUIResCfg.GetWeaponRank(m_WeaponItemDTO.GetUIShowQuality()));
                m_Equip.gameObject.SetActive(false);
                m_NewIMG.gameObject.SetActive(false);
                m_UpBtn.gameObject.SetActive(false);
                m_RankUp.gameObject.SetActive(false); ;
                m_notOpen.gameObject.SetActive(true);
                m_WeaponLvTxt.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(3035), 1);
                m_Param1Txt.text.text = UiTools.FormateMoney(m_WeaponMgr.GetWeaponAtk(m_WeaponCfgItem, m_WeaponItemDTO.GetQuality(), 1));
                // The unlock text is filled in here but hidden two lines later, so only the
                // click-to-unlock prompt is visible in this state.
                m_txt_OpenPass.text.text = Global.gApp.gFilterFactory.GetUnFinishTips(m_WeaponCfgItem.unlock, m_WeaponCfgItem.unlockTips);
                m_ClickUnlock.gameObject.SetActive(true);
                m_txt_OpenPass.gameObject.SetActive(false);
                m_texiao_jiesuo.gameObject.SetActive(true);
                m_WeaponNameTxt.text.color = DYColorUtil.GetQualityScheme1(m_WeaponItemDTO.GetUIShowQuality());
                m_WeaponNameTxt.text.text = m_WeaponItemDTO.GetStarName(0);
                UpdateSkillUiInfo(m_WeaponItemDTO.GetQuality());
            }
            else
            {
                bool isEquip = m_WeaponMgr.IsEquipWeapon(m_WeaponItemDTO.Id);
                // maxLv is the level cap for the weapon's current quality. It can be lower than
                // the global DYWeaponMgr.WeaponMaxLv, and both caps are checked below.
                var maxLv    = m_WeaponMgr.GetWeaponMaxLvByQuality(m_WeaponItemDTO);
                m_EquipBg.gameObject.SetActive(isEquip);
                m_WeaponBg.image.sprite = LoadSprite(DYUIResCfg.GetWeaponRank(m_WeaponItemDTO.GetUIShowQuality()));
                m_WeaponNameTxt.text.color = DYColorUtil.GetQualityScheme1(m_WeaponItemDTO.GetUIShowQuality());
                m_Equip.gameObject.SetActive(isEquip);

                // m_IsNewEquip is set by OnEquipWeaponChanged. The equip animation and effect play
                // only on the first FreshUi after that call, because the flag is cleared right
                // after.
                if (m_IsNewEquip)
                {
                    m_Equip.gameObject.GetComponent<Animator>().enabled = true;
                    m_Equip.gameObject.GetComponent<Animator>().Play("m_Equip");
                    m_Equiptexiao.gameObject.SetActive(true);
                }
                else
                {
                    m_Equip.gameObject.GetComponent<Animator>().enabled = false;
                    m_Equiptexiao.gameObject.SetActive(false);
                }

                m_IsNewEquip = false;
                m_NewIMG.gameObject.SetActive(false);
                m_RankUp.gameObject.SetActive(true);
                m_UpBtn.gameObject.SetActive(true);
                // The level-up button is greyed out at either cap. For example, with a quality cap
                // of 40, level 40 is grey even if the global cap is higher.
                m_UpGrayBtn.gameObject.SetActive(m_WeaponItemDTO.Lv >= DYWeaponMgr.WeaponMaxLv || m_WeaponItemDTO.Lv >= maxLv);
                m_CmNum.gameObject.SetActive(m_WeaponItemDTO.Lv < DYWeaponMgr.WeaponMaxLv);
                m_dotxt.gameObject.SetActive(m_WeaponItemDTO.Lv < DYWeaponMgr.WeaponMaxLv);
                // WeaponLevel is keyed by the current level, and its row is the cost paid to leave
                // that level, matching what OnBtnWeaponLvlUp deducts. Past the global cap there is
                // no next step, so the row is not read.
                if (m_WeaponItemDTO.Lv < DYWeaponMgr.WeaponMaxLv)
                {
                    var cfg1 = Global.gApp.gGameData.WeaponLevel.Get(m_WeaponItemDTO.Lv);
                    m_CmNum.text.text = UiTools.FormateMoney(cfg1.goldCost);
                    // The cost is drawn in red when the manager reports the player lacks the gold
                    // or items for the next level.
                    m_CmNum.text.color = m_WeaponMgr.WeaponCanLvlUpByEnoughItem(m_WeaponItemDTO) ? DYColorUtil.DefaultColor : DYColorUtil.RedColor;
                    // Below the global cap but at the quality cap, the card shows the quality-max
                    // label instead of the cost. For example, at level 40 with maxLv 40,
                    // qualityMaxTxt is shown and the cost and label are hidden.
                    m_qualityMaxTxt.SetActive(m_WeaponItemDTO.Lv >= DYWeaponMgr.WeaponMaxLv || m_WeaponItemDTO.Lv >= maxLv);
                    m_CmNum.SetActive(m_WeaponItemDTO.Lv < DYWeaponMgr.WeaponMaxLv && m_WeaponItemDTO.Lv < maxLv);
                    m_dotxt.SetActive(m_WeaponItemDTO.Lv < DYWeaponMgr.WeaponMaxLv && m_WeaponItemDTO.Lv < maxLv);
                }
                else
                {
                    m_qualityMaxTxt.SetActive(false);
                } 

                // The global max label and the quality-max label are never both shown: one needs
                // Lv at or above the global cap, the other is set only below it.
                m_MaxTxt.gameObject.SetActive(m_WeaponItemDTO.Lv >= DYWeaponMgr.WeaponMaxLv);
                // 可以升级的情况下显示武器按钮更新可升级的标志
                m_WeaponUp.gameObject.SetActive(isEquip && m_WeaponMgr.WeaponCanLvlUp(m_WeaponItemDTO));
                // 提升武器品质
                m_RankUpText.gameObject.SetActive(m_WeaponItemDTO.GetQuality() < DYWeaponMgr.WeaponMaxQualityLv);
                // At the maximum quality level, the max label and the grey rank-up overlay replace
                // the rank-up text.
                m_rankMaxTxt.gameObject.SetActive(m_WeaponItemDTO.GetQuality() >= DYWeaponMgr.WeaponMaxQualityLv);
                m_RankUpGray.gameObject.SetActive(m_WeaponItemDTO.GetQuality() >= DYWeaponMgr.WeaponMaxQualityLv);
                // The quality-up hint appears only on the equipped weapon, and only when the
                // manager's check returns exactly 1.
                m_WeaponQualityUp.gameObject.SetActive(isEquip && m_WeaponMgr.WeaponCanQualityLvUp(m_WeaponItemDTO) == 1);
                m_ClickUnlock.gameObject.SetActive(false);
                m_texiao_jiesuo.gameObject.SetActive(false);
                m_txt_OpenPass.gameObject.SetActive(false);
                m_notOpen.gameObject.SetActive(false);
                // Level text is formatted as current level against the quality cap, using a
                // localised format with two arguments.
                m_WeaponLvTxt.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(5004), m_WeaponItemDTO.Lv, maxLv);
                m_Param1Txt.text.text = UiTools.FormateMoney( m_WeaponMgr.GetWeaponAndQuaAtk(m_WeaponItemDTO));
                m_WeaponNameTxt.text.text = m_WeaponItemDTO.GetStarName(0);
                UpdateSkillUiInfo(m_WeaponItemDTO.GetQuality());
            }
            // Stars are redrawn for all three states; UpdateStarInfo picks the quality from the
            // record or from the config itself.
            UpdateStarInfo();
        }

        /// <summary>
        /// Shared by the seven-quest, weapon-pay and lottery unlock types. When the condition
        /// passed in holds and the config price is positive, the card shows a diamond purchase for
        /// that price; otherwise it shows the filter factory's unlock tip. OnPurchasBtn checks the
        /// same conditions before charging.
        /// </summary>
        private void UpdateWeaponLockTip(bool isSystemEnd)
        {
            if (isSystemEnd && m_WeaponCfgItem.price > 0)
            {
                m_txt_OpenPass.gameObject.SetActive(false);
                Purchas.gameObject.SetActive(true);
                var item = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, m_WeaponCfgItem.price, 25);
                m_PurchasCmNum.text.text = UiTools.FormateMoney(m_WeaponCfgItem.price);
                m_PurchasCmNum.text.color = Global.gApp.gGameItemFactory.CanReduceItem(item) ? DYColorUtil.CommonBtnColor : DYColorUtil.RedColor;
            }
            else
            {
                m_txt_OpenPass.text.text = Global.gApp.gFilterFactory.GetUnFinishTips(m_WeaponCfgItem.unlock, m_WeaponCfgItem.unlockTips);
                m_txt_OpenPass.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Star instances shown right now. They go back to the pool and the list is emptied at the
        /// start of every UpdateStarInfo, so repeated refreshes do not pile up stars.
        /// </summary>
        private readonly List<WeaponUI_WeaponItemUI_star> m_AllStars = new List<WeaponUI_WeaponItemUI_star>();

        /// <summary>
        /// Builds the star row from the pool. The row has RankId.GetStarMax stars, and the first
        /// qua minus the base rank of them are highlighted. For example, with a base rank of 3 and
        /// qua 5, the first two stars are lit. qua minus baseRank must not exceed starMax, or the
        /// indexing into m_AllStars throws.
        /// </summary>
        private void UpdateStarInfo()
        {
            // The template star stays hidden; only the pooled copies are shown.
            star.gameObject.SetActive(false);
            var qua = m_ItemCfg.qua;
            if (m_WeaponItemDTO != null)
            {
                qua = m_WeaponItemDTO.GetQuality();
            }
            star.CacheInstanceList(m_AllStars);
            var starMax = RankId.GetStarMax(qua, RankId.Max);
            var baseRank = RankId.GetBaseRank(qua);
            // A quality with at most one star draws none; the previous stars were already returned
            // to the pool above.
            if (starMax > 1)
            {
                var starIcon = DYUIResCfg.GetItemStarIcon(qua);
                var starBgIcon = DYUIResCfg.GetItemStarBgIcon(qua);
                for (var i = 0; i < starMax; ++i)
                {
                    var item = star.GetInstance();
                    m_AllStars.Add(item);
                    // Sprites are swapped only when this quality has a star icon. Otherwise the
                    // template's sprites are kept.
                    if (starIcon != null)
                    {
                        item.GetComponent<Image>().sprite = m_WeaponUI.LoadSprite(starBgIcon);
                        item.highLight.SetSprite(m_WeaponUI.LoadSprite(starIcon));
                    }
                    item.highLight.SetActive(false);
                    item.gameObject.SetActive(true);
                    // Each new star is moved to the end of its parent, so the stars line up in
                    // creation order.
                    item.transform.SetAsLastSibling();
                }

                for (var i = 0; i < qua - baseRank; ++i)
                {
                    m_AllStars[i].highLight.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Records whether this weapon is now the equipped one, without redrawing. The next FreshUi
        /// plays the equip animation once if the flag is true. If the weapon is not owned, the flag
        /// is left unchanged.
        /// </summary>
        public void OnEquipWeaponChanged()
        {
            m_WeaponItemDTO = m_WeaponMgr.GetItemById(m_WeaponCfgItem.id);
            if (m_WeaponItemDTO == null)
            {
                return;
            }
            m_IsNewEquip = m_WeaponMgr.IsEquipWeapon(m_WeaponItemDTO.Id);
        }

        /// <summary>
        /// Shows up to three skill slots, one for each entry returned by GetWeaponAllCiTiao, and
        /// hides the rest. Each entry is a quality threshold that names a skillqua property on the
        /// config, read by reflection. Index 1 of that float array is the id used in CitiaoDataN. A
        /// slot shows its lock when qua is below its threshold. For example, entries [3, 5] with
        /// qua 4 leave slot 1 unlocked, lock slot 2 and hide slot 3.
        /// </summary>
        private void UpdateSkillUiInfo(int qua)
        {
            m_skill1.gameObject.SetActive(false);
            m_skill2.gameObject.SetActive(false);
            m_skill3.gameObject.SetActive(false);

            var cilist = DYWeaponMgr.GetWeaponAllCiTiao(m_WeaponCfgItem.id);
            if (cilist.Count >= 1)
            {
                m_skill1.gameObject.SetActive(true);
                var skill1 = ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>("skillqua" + cilist[0].ToQuality(), m_WeaponCfgItem);
                m_img_skill1qua.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillQuaBg(cilist[0].ToQuality()));
                var citaiocfg = Global.gApp.gGameData.CitiaoDataN.Get(skill1[1].IDFloatToInt());
                m_img_skill1icon.image.sprite = LoadSprite(citaiocfg.citiaoIcon);
                m_img_skill1gray.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillRankLock(cilist[0].ToQuality()));
                m_img_skill1lock.gameObject.SetActive(qua < cilist[0]);
            }
            if (cilist.Count >= 2)
            {
                m_skill2.gameObject.SetActive(true);
                var skill2 = ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>("skillqua" + cilist[1].ToQuality(), m_WeaponCfgItem);
                m_img_skill2qua.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillQuaBg(cilist[1].ToQuality()));
                var citaiocfg = Global.gApp.gGameData.CitiaoDataN.Get(skill2[1].IDFloatToInt());
                m_img_skill2icon.image.sprite = LoadSprite(citaiocfg.citiaoIcon);
                m_img_skill2gray.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillRankLock(cilist[1].ToQuality()));
                m_img_skill2lock.gameObject.SetActive(qua < cilist[1]);
            }
            if (cilist.Count >= 3)
            {
                m_skill3.gameObject.SetActive(true);
                var skill3 = ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>("skillqua" + cilist[2].ToQuality(), m_WeaponCfgItem);
                m_img_skill3qua.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillQuaBg(cilist[2].ToQuality()));
                var citaiocfg = Global.gApp.gGameData.CitiaoDataN.Get(skill3[1].IDFloatToInt());
                m_img_skill3icon.image.sprite = LoadSprite(citaiocfg.citiaoIcon);
                m_img_skill3gray.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillRankLock(cilist[2].ToQuality()));
                m_img_skill3lock.gameObject.SetActive(qua < cilist[2]);
            }
        }

        /// <summary>
        /// Tapping the card opens the info panel when the weapon is not owned, or when it is
        /// already active. A record in State 0 is activated instead, redrawn, given the unlock
        /// effect, and the WeaponExchange guide moves on.
        /// </summary>
        private void OnWeaponInfoBtn()
        {
            Global.gApp.gAudioSource.ZMWave_PlayOneShot(AudioConfig.Main_Click, DYAudioType.DYUIAudio);
            if (m_WeaponItemDTO == null)
            {
                var infoWeaponUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.InfoWeaponUI) as InfoWeaponUI;
                infoWeaponUI.ShowWeaponInfo(m_WeaponCfgItem);
                return;
            }
            if (m_WeaponItemDTO.State == 0)
            {
                m_WeaponMgr.WeaponActivate(m_WeaponItemDTO);
                FreshUi();
                // The unlock effect is enabled after FreshUi has redrawn the card.
                m_texiao_jiesuo1.gameObject.SetActive(true);
                // 解锁武器，应为新显示的
                OnLinkWeaponCallBack();
            }
            else
            {
                var infoWeaponUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.InfoWeaponUI) as InfoWeaponUI;
                infoWeaponUI.ShowWeaponInfo(m_WeaponCfgItem, OnChangeWeaponSucess);
            }
        }

        /// <summary>
        /// Moves the WeaponExchange guide on from its first step to the step that highlights this
        /// card's equip button.
        /// </summary>
        private void OnLinkWeaponCallBack()
        {
            // 移除第二步的引导
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.WeaponExchange, 1);
            // 下一步高亮查看武器
            Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DYGuidType.WeaponExchange, m_EquipBtn.rectTransform, 2);
        }

        /// <summary>
        /// This is the callback given to InfoWeaponUI after a successful change. Its body is empty,
        /// so the card itself does not react to it.
        /// </summary>
        private void OnChangeWeaponSucess()
        {
        }

        /// <summary>
        /// Runs after a currency exchange and recolours only the cost text for the new balance.
        /// </summary>
        private void OnCurrencyExchange()
        {
            m_CmNum.text.color = m_WeaponMgr.WeaponCanLvlUpByEnoughItem(m_WeaponItemDTO) ? DYColorUtil.DefaultColor : DYColorUtil.RedColor;
        }

        /// <summary>
        /// Performs a single level-up. While either weapon guide matches, it runs the one-key path
        /// instead. The manager's state check must return 1, and the player must be able to pay;
        /// otherwise, if gold is short, it opens the exchange panel for the missing gold. On
        /// success it deducts the costs, levels up, refreshes the parent, replays the effect,
        /// checks whether to offer one-key, and opens the gift panel if the trigger gift changed.
        /// </summary>
        private void OnBtnWeaponLvlUp()
        {
            // 在一键升级的引导 或者 升级引导下，升级
            if (Global.gApp.gSystemMgr.gGuideMgr.MatchGuid(DYGuidType.WeaponUp) ||
                Global.gApp.gSystemMgr.gGuideMgr.MatchGuid(DYGuidType.WeaponExchange))
            {
                OnUpBtnonekey();
                return;
            }     
            if (m_WeaponMgr.CheckWeaponLvUpState(m_WeaponItemDTO) != 1)
            {
                return;
            }

            var cfg = Global.gApp.gGameData.WeaponLevel.Get(m_WeaponItemDTO.Lv);

            // Only a gold shortfall opens the exchange panel. A shortfall of other items, or a
            // zero gold cost, returns without doing anything.
            if (!m_WeaponMgr.WeaponCanLvlUp(m_WeaponItemDTO))
            {
                if (cfg.goldCost > 0)
                {
                    // Gold is rounded up before the shortfall is taken. For example, a cost of 500
                    // with 320.4 gold held gives a balance of 321 and a request for 179 gold.
                    var lessMoney = System.Math.Ceiling(Global.gApp.gGameItemFactory.GetItemCount(DYSpecialItemIdConstVal.GOLD));
                    if (lessMoney < cfg.goldCost)
                    {
                        var currencyExchangeUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.CurrencyExchangeUI) as CurrencyExchangeUI;
                        var items = new List<DYItemDTO>();
                        items.Add(DYItemDTO.CreateItemDto(DYSpecialItemIdConstVal.GOLD, cfg.goldCost - lessMoney, 42));
                        currencyExchangeUI.DiamondsForItems(items, 42, () => OnCurrencyExchange());
                    }
                }
            }
            else
            {
                if (cfg.goldCost > 0)
                {
                    var itemDTO = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.GOLD, cfg.goldCost, 2);
                    Global.gApp.gGameItemFactory.ReduceItem(itemDTO);
                }

                // itemCost is a flat list of pairs: id, count, id, count. The loop steps by 2, and
                // an odd length would read past the end.
                if (cfg.itemCost.Length != 0)
                {
                    for (int i = 0; i < cfg.itemCost.Length; i+=2)
                    {
                        var itemDTO = DYItemDTO.GetItemDto(cfg.itemCost[i].IDDoubleToInt(), cfg.itemCost[i + 1], 2);
                        Global.gApp.gGameItemFactory.ReduceItem(itemDTO);
                    }
                }

                // The trigger gift id is compared before and after WeaponLvUp, with 0 standing for
                // no gift. A different id after the level-up means this level produced a gift, so
                // the gift panel opens.
                var beforeId = 0;
                var afterid = 0;
                var trigGift = Global.gApp.gSystemMgr.gTriggerGiftPackMgr.GetWeaponTriggerGift(m_WeaponCfgItem.id);
                if (trigGift != null)
                {
                    beforeId = trigGift.Id;
                }
                m_WeaponMgr.WeaponLvUp(m_WeaponItemDTO.Id);
                var triggerGift2 = Global.gApp.gSystemMgr.gTriggerGiftPackMgr.GetWeaponTriggerGift(m_WeaponCfgItem.id);
                if (triggerGift2 != null)
                {
                    afterid = triggerGift2.Id;
                }
                m_WeaponUI.FreshWeaponNode();
                Global.gApp.gAudioSource.ZMWave_PlayOneShot(AudioConfig.Weapon_LvUp_Click, DYAudioType.DYUIAudio);
                // The effect object is switched off and then on so that its animation restarts
                // from the beginning on every level-up.
                m_EffectPos.gameObject.SetActive(false);
                m_EffectPos.gameObject.SetActive(true);
                CheckOneKeyLvUp();
                if (beforeId != afterid)
                {
                    OnGiftBtn();
                }
            }
        }

        /// <summary>
        /// Repeats the single-level spend and WeaponLvUp while the state check returns 1 and the
        /// manager says the weapon can level up. It stops early once a level changes the trigger
        /// gift, opening that gift first. The sound plays before the loop and the effect after it,
        /// once each, even if no level was gained. It also advances the WeaponExchange and WeaponUp
        /// guides.
        /// </summary>
        private void OnUpBtnonekey()
        {
            // 点击一键升级移除引导
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.WeaponExchange, 4);
            Global.gApp.gAudioSource.ZMWave_PlayOneShot(AudioConfig.Weapon_LvUp_Click, DYAudioType.DYUIAudio);
            while (m_WeaponMgr.CheckWeaponLvUpState(m_WeaponItemDTO) == 1 && m_WeaponMgr.WeaponCanLvlUp(m_WeaponItemDTO))
            {
                // The cost row is looked up again on each pass, because WeaponLvUp raised Lv on
                // the previous pass.
                var cfg = Global.gApp.gGameData.WeaponLevel.Get(m_WeaponItemDTO.Lv);
                if (cfg.goldCost > 0)
                {
                    var itemDTO = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.GOLD, cfg.goldCost, 2);
                    Global.gApp.gGameItemFactory.ReduceItem(itemDTO);
                }

                if (cfg.itemCost.Length != 0)
                {
                    for (int i = 0; i < cfg.itemCost.Length; i += 2)
                    {
                        var itemDTO = DYItemDTO.GetItemDto(cfg.itemCost[i].IDDoubleToInt(), cfg.itemCost[i + 1], 2);
                        Global.gApp.gGameItemFactory.ReduceItem(itemDTO);
                    }
                }

                var beforeId = 0;
                var afterid = 0;
                var trigGift = Global.gApp.gSystemMgr.gTriggerGiftPackMgr.GetWeaponTriggerGift(m_WeaponCfgItem.id);
                if (trigGift != null)
                {
                    beforeId = trigGift.Id;
                }
                m_WeaponMgr.WeaponLvUp(m_WeaponItemDTO.Id);
                var triggerGift2 = Global.gApp.gSystemMgr.gTriggerGiftPackMgr.GetWeaponTriggerGift(m_WeaponCfgItem.id);
                if (triggerGift2 != null)
                {
                    afterid = triggerGift2.Id;
                }
                // The parent refreshes after every level gained, not once at the end of the loop.
                m_WeaponUI.FreshWeaponNode();
                if (beforeId != afterid)
                {
                    OnGiftBtn();
                    break;
                }
            }
            m_EffectPos.gameObject.SetActive(false);
            m_EffectPos.gameObject.SetActive(true);
            CheckOneKeyLvUp();
            TryAddWpnGuid();
        }

        /// <summary>
        /// Removes the WeaponUp step for one-key strengthening and hands step 3 to CommonUI if that
        /// panel is open. If it is not open, the WeaponUp guide is ended outright.
        /// </summary>
        private void TryAddWpnGuid()
        {
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.WeaponUp, 2);  // 移除一键升级强化 这步
            var commLayer = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI) as CommonUI;
            if (commLayer != null)
            {
                commLayer.TryAddGuid(DYGuidType.WeaponUp, 3, 3);
            }
            else
            {
                Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(DYGuidType.WeaponUp);  // 找不到层 guid 直接清空
            }
        }

        /// <summary>
        /// Offers the one-key button only when the level the player can afford is more than 10
        /// above the current one. For example, at level 20 an affordable level of 31 shows the
        /// button with 31, but 30 does not. It also stamps the time that Update's 5-second timeout
        /// counts from.
        /// </summary>
        private void CheckOneKeyLvUp()
        {
            m_UpBtnonekey.gameObject.SetActive(false);
            var levelTo = GetCanOneKeyLv();
            if (levelTo - m_WeaponItemDTO.Lv > 10)
            {
                m_UpBtnonekey.gameObject.SetActive(true);
                m_UpBtnoneLvtxt.text.text = string.Format(PribeLorConstVal.LVStr1, levelTo);
                m_OneKeyToLvTime = Time.time;
            }
        }

        /// <summary>
        /// Simulates spending the player's current gold and items row by row, from the current
        /// level up to the quality cap inclusive. It returns the last row index whose cumulative
        /// cost is still affordable, or 0 if none is, including when already at the cap. For
        /// example, at level 10 with 1000 gold and rows costing 300 gold and no items, rows 10 to
        /// 12 fit (900 in total), row 13 goes to minus 200, and 12 is returned.
        /// </summary>
        private int GetCanOneKeyLv()
        {
            var maxLevel = m_WeaponMgr.GetWeaponMaxLvByQuality(m_WeaponItemDTO);
            if (m_WeaponItemDTO.Lv == maxLevel)
            {
                return 0;
            }
            int ret = 0;
            Dictionary<int, double> needRes = new Dictionary<int, double>();
            // The first pass takes a single snapshot of every resource the remaining rows use, so
            // later rows draw on what earlier rows left over.
            needRes.Add(DYSpecialItemIdConstVal.GOLD, Global.gApp.gGameItemFactory.GetItemCount(DYSpecialItemIdConstVal.GOLD));
            for (var i = m_WeaponItemDTO.Lv; i <= maxLevel; ++i)
            {
                var cfg = Global.gApp.gGameData.WeaponLevel.Get(i);
                for (var j = 0; j < cfg.itemCost.Length; j += 2)
                {
                    var itemid = cfg.itemCost[j].IDDoubleToInt();
                    if (!needRes.ContainsKey(itemid))
                    {
                        needRes.Add(itemid, Global.gApp.gGameItemFactory.GetItemCount(itemid));
                    }
                }
            }
            for (var i = m_WeaponItemDTO.Lv; i <= maxLevel; ++i)
            {
                var cfg = Global.gApp.gGameData.WeaponLevel.Get(i);
                needRes[DYSpecialItemIdConstVal.GOLD] -= cfg.goldCost;
                if (needRes[DYSpecialItemIdConstVal.GOLD] < 0) // 金币不够
                {
                    return ret;
                }
                for (var j = 0; j < cfg.itemCost.Length; j += 2)
                {
                    var itemid = cfg.itemCost[j].IDDoubleToInt();
                    // Item counts are converted to int before subtraction, while the gold cost is
                    // subtracted without conversion.
                    var count = cfg.itemCost[j + 1].IDDoubleToInt();
                    if (!needRes.ContainsKey(itemid))
                    {
                        return ret;
                    }
                    needRes[itemid] = needRes[itemid] - count;
                    if (needRes[itemid] < 0) // 材料不够
                    {
                        return ret;
                    }
                }
                ret = i;
            }
            return ret;
        }

        /// <summary>
        /// Opens the rank-up panel for this weapon only when the manager's quality check returns 1.
        /// Any other result ends the WeaponRankUp guide and returns, so a guide is not left
        /// pointing at a button that does nothing.
        /// </summary>
        private void OnBtnWeaponQualityLvUp()
        {
            if (m_WeaponMgr.CheckWeaponQualityLvUpState(m_WeaponItemDTO) != 1)
            {
                Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(DYGuidType.WeaponRankUp);
                return;
            }
            var systemUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.WeaponRankUPUI) as WeaponRankUPUI;
            systemUI.FreshUi(m_WeaponItemDTO);
        }

        /// <summary>
        /// Places the shared skill tooltip over the first skill icon and fills it with that slot's
        /// data. The layouts are rebuilt at once so the tooltip is sized to the new text in the
        /// same frame. The tooltip uses the record's quality, or the config's quality when the
        /// weapon is not owned.
        /// </summary>
        private void OnSkill1PointDown()
        {
            var cilist = DYWeaponMgr.GetWeaponAllCiTiao(m_WeaponCfgItem.id);
            if (cilist.Count < 1)
            {
                return;
            }
            m_WeaponUI.SkillTipsNode.rectTransform.position = m_skill1.rectTransform.position;
            UpdateSkillTips(m_WeaponItemDTO == null ? m_ItemCfg.qua : m_WeaponItemDTO.GetQuality(), cilist[0]);
            m_WeaponUI.SkillTipsNode.gameObject.SetActive(true);
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_WeaponUI.SkillTipsLockText.rectTransform);
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_WeaponUI.SkillTipsNode.rectTransform);
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_WeaponUI.SkillTipsLockNode.rectTransform);
        }

        private void OnSkill1PointUp()
        {
            m_WeaponUI.SkillTipsNode.gameObject.SetActive(false);
        }

        /// <summary>
        /// Same as the first slot's handler, but for the second entry. It returns when fewer than
        /// two entries exist.
        /// </summary>
        private void OnSkill2PointDown()
        {
            var cilist = DYWeaponMgr.GetWeaponAllCiTiao(m_WeaponCfgItem.id);
            if (cilist.Count < 2)
            {
                return;
            }
            m_WeaponUI.SkillTipsNode.rectTransform.position = m_skill2.rectTransform.position;
            UpdateSkillTips(m_WeaponItemDTO == null ? m_ItemCfg.qua : m_WeaponItemDTO.GetQuality(), cilist[1]);
            m_WeaponUI.SkillTipsNode.gameObject.SetActive(true);
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_WeaponUI.SkillTipsLockText.rectTransform);
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_WeaponUI.SkillTipsNode.rectTransform);
        }

        private void OnSkill2PointUp()
        {
            m_WeaponUI.SkillTipsNode.gameObject.SetActive(false);
        }

        /// <summary>
        /// Same as the first slot's handler, but for the third entry. It returns when fewer than
        /// three entries exist.
        /// </summary>
        private void OnSkill3PointDown()
        {
            var cilist = DYWeaponMgr.GetWeaponAllCiTiao(m_WeaponCfgItem.id);
            if (cilist.Count < 3)
            {
                return;
            }
            m_WeaponUI.SkillTipsNode.rectTransform.position = m_skill3.rectTransform.position;
            UpdateSkillTips(m_WeaponItemDTO == null ? m_ItemCfg.qua : m_WeaponItemDTO.GetQuality(), cilist[2]);
            m_WeaponUI.SkillTipsNode.gameObject.SetActive(true);
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_WeaponUI.SkillTipsLockText.rectTransform);
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_WeaponUI.SkillTipsNode.rectTransform);
        }

        private void OnSkill3PointUp()
        {
            m_WeaponUI.SkillTipsNode.gameObject.SetActive(false);
        }

        /// <summary>
        /// Fills the shared tooltip for one skill entry. It uses the same reflected skillqua lookup
        /// as UpdateSkillUiInfo to get the description, plus the required quality's name and lock
        /// image. The lock is shown when the current quality is below that entry's threshold.
        /// </summary>
        private void UpdateSkillTips(int curQua, int citiaoqua)
        {
            var skill1 = ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>("skillqua" + citiaoqua.ToQuality(), m_WeaponCfgItem);
            var citaoCfg1 = Global.gApp.gGameData.CitiaoDataN.Get(skill1[1].IDFloatToInt());
            m_WeaponUI.SkillTipsLockText.text.text = DYDataReplaceUtils.GetReplaceTips(citaoCfg1.citiaoDesc);
            var max = RankId.Max;
            m_WeaponUI.SkillLockTipsText.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(4108), citiaoqua.GetQualityString(max));
            m_WeaponUI.LockImg.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillRankLock(citiaoqua.ToQuality()));
            m_WeaponUI.SkillTipsLockImg.gameObject.SetActive(curQua < citiaoqua);
        }

        /// <summary>
        /// Opens the gift panel for the current trigger gift, passing the weapon id and level. It
        /// reads the owned record, so it needs that record to be non-null, and it does nothing when
        /// no gift exists.
        /// </summary>
        private void OnGiftBtn()
        {
            Global.gApp.gAudioSource.ZMWave_PlayOneShot(AudioConfig.Main_Click, DYAudioType.DYUIAudio);
            var trigGift = Global.gApp.gSystemMgr.gTriggerGiftPackMgr.GetWeaponTriggerGift(m_WeaponItemDTO.Id);
            if (trigGift == null)
            {
                return;
            }
            var gidtUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.WeaponRankUpGiftUI) as WeaponRankUpGiftUI;
            gidtUI.FreshUi(m_WeaponItemDTO.Id, m_WeaponItemDTO.Lv, trigGift);
        }

        /// <summary>
        /// Charges for a weapon that is not owned, mirroring FreshUi's unlock branches. DIAMONDBUY
        /// charges unlock[1]; the other three types charge the config price, but only when their
        /// condition holds and, for the seven-quest and lottery types, the price is positive.
        /// </summary>
        private void OnPurchasBtn()
        {
            if (DYFilterTypeConstVal.DIAMONDBUY == m_WeaponCfgItem.unlock[0])
            {
                DiamondBuyWeapon(m_WeaponCfgItem.unlock[1]);
            }
            else if (DYFilterTypeConstVal.SEVEN_QUEST == m_WeaponCfgItem.unlock[0])
            {
                if (Global.gApp.gSystemMgr.gSevenQuestMgr.SystemIsEnd() && m_WeaponCfgItem.price > 0)
                {
                    DiamondBuyWeapon(m_WeaponCfgItem.price);
                }
            }
            else if (DYFilterTypeConstVal.WeaponPay == m_WeaponCfgItem.unlock[0])
            {
                var cfg = Global.gApp.gSystemMgr.gWeaponPayMgr.GetOverWeaponPayItem(m_WeaponCfgItem);
                if (cfg != null)
                {
                    DiamondBuyWeapon(m_WeaponCfgItem.price);
                }
            }
            else if (DYFilterTypeConstVal.LotteryEvent == m_WeaponCfgItem.unlock[0])
            {
                //活动上架时间内可以购买
                if (Global.gApp.gSystemMgr.gLotteryDataMgr.CheckOpenOrOver())
                {
                    if (m_WeaponCfgItem.price > 0)
                        DiamondBuyWeapon(m_WeaponCfgItem.price);
                }
            }
        }

        /// <summary>
        /// If the player cannot pay, it opens the buy-diamonds prompt, whose success callback only
        /// refreshes the list. Otherwise it deducts the diamonds, grants one of the weapon's item
        /// id, shows the new-weapon panel and refreshes the parent.
        /// </summary>
        private void DiamondBuyWeapon(double diamondCount)
        {
            var item = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, diamondCount, 25);
            if (!Global.gApp.gGameItemFactory.CanReduceItem(item))
            {
                var diamondsUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI) as BuyDiamondsTipsUI;
                diamondsUI.SetAction(() => BuyDiamondsSucceed());
            }
            else
            {
                Global.gApp.gGameItemFactory.ReduceItem(item);
                item = DYItemDTO.GetItemDto(m_WeaponCfgItem.id, 1, 25);
                Global.gApp.gGameItemFactory.AddItem(item);
                var getNewWPUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.GetNewWPUI) as GetNewWPUI;
                getNewWPUI.RefreshUI(item.itemId);
                m_WeaponUI.FreshWeaponNode();
            }
        }

        private void BuyDiamondsSucceed()
        {
            m_WeaponUI.FreshWeaponNode();
        }

        /// <summary>
        /// Read-only accessors for the serialized widgets declared at the top of the class.
        /// </summary>
        public RectTransform_Container Item
        {
            get { return m_Item; }
        }

        public RectTransform_Image_Container EquipBg
        {
            get { return m_EquipBg; }
        }

        public RectTransform_Button_Image_Container EquipBtn
        {
            get { return m_EquipBtn; }
        }

        public RectTransform_Image_Container WeaponBg
        {
            get { return m_WeaponBg; }
        }

        public RectTransform_Container EffectPos
        {
            get { return m_EffectPos; }
        }

        public RectTransform_Image_Container WeaponIcon
        {
            get { return m_WeaponIcon; }
        }

        public RectTransform_Text_Container WeaponNameTxt
        {
            get { return m_WeaponNameTxt; }
        }

        public RectTransform_Container quaNumNode
        {
            get { return m_quaNumNode; }
        }

        public RectTransform_WeaponUI_WeaponItemUI_star_Container star
        {
            get { return m_star; }
        }

        public RectTransform_Image_Container NewIMG
        {
            get { return m_NewIMG; }
        }

        public RectTransform_Image_Container Rank
        {
            get { return m_Rank; }
        }

        public RectTransform_Container Equip
        {
            get { return m_Equip; }
        }

        public RectTransform_Container Equiptexiao
        {
            get { return m_Equiptexiao; }
        }

        public RectTransform_Container LV
        {
            get { return m_LV; }
        }

        public RectTransform_Text_Container WeaponLvTxt
        {
            get { return m_WeaponLvTxt; }
        }

        public RectTransform_Container Atk
        {
            get { return m_Atk; }
        }

        public RectTransform_Text_Container Param1Txt
        {
            get { return m_Param1Txt; }
        }

        public RectTransform_Container Buttons
        {
            get { return m_Buttons; }
        }

        public RectTransform_Button_Image_Container UpBtn
        {
            get { return m_UpBtn; }
        }

        public RectTransform_Image_Container UpGrayBtn
        {
            get { return m_UpGrayBtn; }
        }

        public RectTransform_Text_Container CmNum
        {
            get { return m_CmNum; }
        }

        public RectTransform_Image_Container CmIcon
        {
            get { return m_CmIcon; }
        }

        public RectTransform_Text_Container dotxt
        {
            get { return m_dotxt; }
        }

        public RectTransform_Text_Container MaxTxt
        {
            get { return m_MaxTxt; }
        }

        public RectTransform_Text_Container qualityMaxTxt
        {
            get { return m_qualityMaxTxt; }
        }

        public RectTransform_Container WeaponUp
        {
            get { return m_WeaponUp; }
        }

        public RectTransform_Button_Image_Container RankUp
        {
            get { return m_RankUp; }
        }

        public RectTransform_Button_Image_Container RankUpGray
        {
            get { return m_RankUpGray; }
        }

        public RectTransform_Text_Container RankUpText
        {
            get { return m_RankUpText; }
        }

        public RectTransform_Image_Container WeaponQualityUp
        {
            get { return m_WeaponQualityUp; }
        }

        public RectTransform_Text_Container rankMaxTxt
        {
            get { return m_rankMaxTxt; }
        }

        public RectTransform_Button_Image_Container UpBtnonekey
        {
            get { return m_UpBtnonekey; }
        }

        public RectTransform_Text_Container UpBtnoneLvtxt
        {
            get { return m_UpBtnoneLvtxt; }
        }

        public RectTransform_Text_Container txt_OpenPass
        {
            get { return m_txt_OpenPass; }
        }

        public RectTransform_Button_Image_Container skill1
        {
            get { return m_skill1; }
        }

        public RectTransform_Image_Container img_skill1qua
        {
            get { return m_img_skill1qua; }
        }

        public RectTransform_Image_Container img_skill1icon
        {
            get { return m_img_skill1icon; }
        }

        public RectTransform_Image_Container img_skill1lock
        {
            get { return m_img_skill1lock; }
        }

        public RectTransform_Image_Container img_skill1gray
        {
            get { return m_img_skill1gray; }
        }

        public RectTransform_Button_Image_Container skill2
        {
            get { return m_skill2; }
        }

        public RectTransform_Image_Container img_skill2qua
        {
            get { return m_img_skill2qua; }
        }

        public RectTransform_Image_Container img_skill2icon
        {
            get { return m_img_skill2icon; }
        }

        public RectTransform_Image_Container img_skill2lock
        {
            get { return m_img_skill2lock; }
        }

        public RectTransform_Image_Container img_skill2gray
        {
            get { return m_img_skill2gray; }
        }

        public RectTransform_Button_Image_Container skill3
        {
            get { return m_skill3; }
        }

        public RectTransform_Image_Container img_skill3qua
        {
            get { return m_img_skill3qua; }
        }

        public RectTransform_Image_Container img_skill3icon
        {
            get { return m_img_skill3icon; }
        }

        public RectTransform_Image_Container img_skill3lock
        {
            get { return m_img_skill3lock; }
        }

        public RectTransform_Image_Container img_skill3gray
        {
            get { return m_img_skill3gray; }
        }

        public RectTransform_Button_Image_Container giftBtn
        {
            get { return m_giftBtn; }
        }

        public RectTransform_Image_Container img_gift
        {
            get { return m_img_gift; }
        }

        public RectTransform_Text_Container gifttime
        {
            get { return m_gifttime; }
        }

        public RectTransform_Image_Container notOpen
        {
            get { return m_notOpen; }
        }

        public RectTransform_Container ClickUnlock
        {
            get { return m_ClickUnlock; }
        }

        public RectTransform_Button_Image_Container Purchas
        {
            get { return m_Purchas; }
        }

        public RectTransform_Text_Container PurchasCmNum
        {
            get { return m_PurchasCmNum; }
        }

        public RectTransform_Image_Container PurchasCmIcon
        {
            get { return m_PurchasCmIcon; }
        }

        public RectTransform_Text_Container Purchasdotxt
        {
            get { return m_Purchasdotxt; }
        }

        public RectTransform_Container texiao_jiesuo
        {
            get { return m_texiao_jiesuo; }
        }

        public RectTransform_Container texiao_jiesuo1
        {
            get { return m_texiao_jiesuo1; }
        }

        /// <summary>
        /// Pool for star instances cloned from one template. mCachedInstances holds inactive
        /// instances waiting for reuse. mCachedList records every instance handed out by
        /// GetInstance until one of the list-based release methods clears it.
        /// </summary>
        [System.Serializable]
        public class RectTransform_WeaponUI_WeaponItemUI_star_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private WeaponUI_WeaponItemUI_star m_star;

            private Queue<WeaponUI_WeaponItemUI_star> mCachedInstances;

            [System.NonSerialized]
            public List<WeaponUI_WeaponItemUI_star> mCachedList = new List<WeaponUI_WeaponItemUI_star>();

            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            public WeaponUI_WeaponItemUI_star star
            {
                get { return m_star; }
            }

            /// <summary>
            /// Reuses a pooled instance if possible, skipping any destroyed since pooling, which
            /// Unity's Equals(null) detects. Otherwise it clones the template and runs InternalInit
            /// on the clone. The result is placed under the template's parent with the template's
            /// local transform, placed right after the template unless ignoreSibling moves it to
            /// the end.
            /// </summary>
            public WeaponUI_WeaponItemUI_star GetInstance(bool ignoreSibling = false)
            {
                WeaponUI_WeaponItemUI_star instance = null;
                if (mCachedInstances != null)
                {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate(m_star);
                    instance.InternalInit();
                }
                var template = m_star.transform;
                var instanceTrans = instance.transform;
                instanceTrans.SetParent(template.parent);
                instanceTrans.localPosition = template.localPosition;
                instanceTrans.localRotation = template.localRotation;
                instanceTrans.localScale = template.localScale;
                if (!ignoreSibling)
                {
                    instanceTrans.SetSiblingIndex(template.GetSiblingIndex() + 1);
                }
                else
                {
                    instanceTrans.SetAsLastSibling();
                }
                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }

            /// <summary>
            /// Returns false for null or destroyed instances and for ones already queued, so an
            /// instance cannot be queued twice. Otherwise it deactivates the instance and queues
            /// it.
            /// </summary>
            public bool CacheInstance(WeaponUI_WeaponItemUI_star instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<WeaponUI_WeaponItemUI_star>();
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
            /// Hides this container's own root object, pools every instance in the caller's list,
            /// then empties that list. mCachedList is left as it is.
            /// </summary>
            public void CacheInstanceList(List<WeaponUI_WeaponItemUI_star> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

            /// <summary>
            /// Same as the overload above, but it pools the instances recorded by GetInstance.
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
            /// Destroys every instance recorded by GetInstance. Any destroyed instance still in the
            /// pool queue is skipped by GetInstance's Equals(null) check.
            /// </summary>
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
