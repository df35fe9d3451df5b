/*
 * Shows the detail panel for one weapon, in a locked state or an owned state. ShowWeaponInfo
 * caches the weapon config, the item config and the player's owned record, which is null when the
 * weapon is not owned. It then calls DynamicUiInfo, which rebuilds the level, attack, quality
 * effect, stars, four skill slots and four stat bars. DynamicUiInfo runs again on the
 * WeaponDataChange message and after a diamond top-up, so ShowWeaponInfo must have filled the
 * cached fields first. Equipping and diamond purchase change data through the weapon manager or
 * item factory, refresh an open WeaponUI and close this panel; closing fires the stored callback.
 * Star widgets come from a nested pool that reuses hidden instances before copying the template.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MELVILIX;
using LitJson;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    public class InfoWeaponUI : DYBaseUI
    {
        /// <summary>
        /// Filled by ShowWeaponInfo; the DynamicUiInfo, UpdateStarInfo and TryAddGuid paths all
        /// read these three fields.
        /// </summary>
        private DYItemItem m_ItemCfg;
        private DYWeaponCfgItem m_WeaponCfg;
        /// <summary>
        /// Null when the weapon manager holds no record for the weapon id, and that null selects
        /// the locked branch in DynamicUiInfo, the config quality in UpdateStarInfo and the skipped
        /// equip guide in TryAddGuid.
        /// </summary>
        private DYWeaponItemDTO m_WeaponDTO;
        private DYWeaponMgr m_WeaponMgr;
        /// <summary>
        /// Invoked after base.TouchClose on every close that goes through TouchClose; it may be
        /// null.
        /// </summary>
        private Action m_CloseCallBack;
        /// <summary>
        /// Destroyed and recreated on each DynamicUiInfo run, so at most one effect instance lives
        /// under rankbotton at a time.
        /// </summary>
        private GameObject m_QualityEffect;
        /// <summary>
        /// Stars shown by the last UpdateStarInfo run, in sibling order, so index i is the i-th
        /// visible star; UpdateStarInfo empties it through CacheInstanceList before refilling it.
        /// </summary>
        private List<InfoWeaponUI_star> m_AllStars = new List<InfoWeaponUI_star>();

        #region 自动引用
        [SerializeField]
        private RectTransform_Button_Image_Container m_MaskBg;
        public RectTransform_Button_Image_Container MaskBg { get { return m_MaskBg; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_close;
        public RectTransform_Button_Image_Container btn_close { get { return m_btn_close; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_reset;
        public RectTransform_Button_Image_Container btn_reset { get { return m_btn_reset; } }

        [SerializeField]
        private RectTransform_Image_Container m_wepqua;
        public RectTransform_Image_Container wepqua { get { return m_wepqua; } }

        [SerializeField]
        private RectTransform_Image_Container m_rankbotton;
        public RectTransform_Image_Container rankbotton { get { return m_rankbotton; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_ItemBG;
        public RectTransform_Button_Image_Container ItemBG { get { return m_ItemBG; } }

        [SerializeField]
        private RectTransform_Text_Container m_txt_itemName;
        public RectTransform_Text_Container txt_itemName { get { return m_txt_itemName; } }

        [SerializeField]
        private RectTransform_Image_Container m_img_rank;
        public RectTransform_Image_Container img_rank { get { return m_img_rank; } }

        [SerializeField]
        private RectTransform_Container m_quaNumNode;
        public RectTransform_Container quaNumNode { get { return m_quaNumNode; } }

        /// <summary>
        /// Holds the star template and pools its copies; see the nested container class below.
        /// </summary>
        [SerializeField]
        private RectTransform_InfoWeaponUI_star_Container m_star;
        public RectTransform_InfoWeaponUI_star_Container star { get { return m_star; } }

        [SerializeField]
        private RectTransform_Text_Container m_txt_lvNum;
        public RectTransform_Text_Container txt_lvNum { get { return m_txt_lvNum; } }

        [SerializeField]
        private RectTransform_Text_Container m_txt_atkNum;
        public RectTransform_Text_Container txt_atkNum { get { return m_txt_atkNum; } }

        [SerializeField]
        private RectTransform_Container m_quaAttrNode;
        public RectTransform_Container quaAttrNode { get { return m_quaAttrNode; } }

        [SerializeField]
        private RectTransform_Container m_quabaseContent;
        public RectTransform_Container quabaseContent { get { return m_quabaseContent; } }

        [SerializeField]
        private RectTransform_Container m_quabaseNode1;
        public RectTransform_Container quabaseNode1 { get { return m_quabaseNode1; } }

        [SerializeField]
        private RectTransform_Image_Container m_Schedule1;
        public RectTransform_Image_Container Schedule1 { get { return m_Schedule1; } }

        [SerializeField]
        private RectTransform_Container m_quabaseNode2;
        public RectTransform_Container quabaseNode2 { get { return m_quabaseNode2; } }

        [SerializeField]
        private RectTransform_Image_Container m_Schedule2;
        public RectTransform_Image_Container Schedule2 { get { return m_Schedule2; } }

        [SerializeField]
        private RectTransform_Container m_quabaseNode3;
        public RectTransform_Container quabaseNode3 { get { return m_quabaseNode3; } }

        [SerializeField]
        private RectTransform_Image_Container m_Schedule3;
        public RectTransform_Image_Container Schedule3 { get { return m_Schedule3; } }

        [SerializeField]
        private RectTransform_Container m_quabaseNode4;
        public RectTransform_Container quabaseNode4 { get { return m_quabaseNode4; } }

        [SerializeField]
        private RectTransform_Image_Container m_Schedule4;
        public RectTransform_Image_Container Schedule4 { get { return m_Schedule4; } }

        [SerializeField]
        private RectTransform_Container m_skillContent;
        public RectTransform_Container skillContent { get { return m_skillContent; } }

        [SerializeField]
        private RectTransform_Container m_skillNode1;
        public RectTransform_Container skillNode1 { get { return m_skillNode1; } }

        [SerializeField]
        private RectTransform_Container m_skillNode2;
        public RectTransform_Container skillNode2 { get { return m_skillNode2; } }

        [SerializeField]
        private RectTransform_Container m_skillNode3;
        public RectTransform_Container skillNode3 { get { return m_skillNode3; } }

        [SerializeField]
        private RectTransform_Container m_skillNode4;
        public RectTransform_Container skillNode4 { get { return m_skillNode4; } }

        [SerializeField]
        private RectTransform_Container m_select_Node;
        public RectTransform_Container select_Node { get { return m_select_Node; } }

        [SerializeField]
        private RectTransform_Image_Container m_lockbg;
        public RectTransform_Image_Container lockbg { get { return m_lockbg; } }

        [SerializeField]
        private RectTransform_Text_Container m_txt_lock;
        public RectTransform_Text_Container txt_lock { get { return m_txt_lock; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_equip;
        public RectTransform_Button_Image_Container btn_equip { get { return m_btn_equip; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_equipgrey;
        public RectTransform_Button_Image_Container btn_equipgrey { get { return m_btn_equipgrey; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_purchas;
        public RectTransform_Button_Image_Container btn_purchas { get { return m_btn_purchas; } }

        [SerializeField]
        private RectTransform_Text_Container m_PurchasNum;
        public RectTransform_Text_Container PurchasNum { get { return m_PurchasNum; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_image_Diamouds;
        public RectTransform_Button_Image_Container image_Diamouds { get { return m_image_Diamouds; } }

        #endregion 

        /// <summary>
        /// Clears step 2 of both weapon guides as soon as the panel initialises, before the
        /// localized texts are applied.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.WeaponLvBack, 2);
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.WeaponExchange, 2);
            ChangeLanguage();
        }

        /// <summary>
        /// Button wiring runs once per panel instance. The mask and the close button both route
        /// through TouchClose, so either one fires the close callback.
        /// </summary>
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            MaskBg.SetOnClick(TouchClose);
            btn_close.SetOnClick(TouchClose);
            btn_equip.SetOnClick(OnEquipBtn);
            btn_purchas.SetOnClick(OnPurchasBtn);
            btn_reset.SetOnClick(OnBtnWeaponReset);

            // The purchase button's currency icon comes from the diamond item's image_grow sprite.
            var item = Global.gApp.gGameData.ItemDataN.Get(DYSpecialItemIdConstVal.Diamond);
            image_Diamouds.image.sprite = LoadSprite(item.image_grow);
        }

        /// <summary>
        /// Starts or ends the two weapon guides from the current UI state. Each guide is added half
        /// a second later through a DelayCallBack component placed on this object.
        /// </summary>
        private void TryAddGuid()
        {
            // activeInHierarchy reflects the btn_reset state set by DynamicUiInfo, so this method
            // must run after it.
            if (btn_reset.gameObject.activeInHierarchy)
            {
                 gameObject.AddComponent<DelayCallBack>().SetAction(() =>
                 {
                     Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DYGuidType.WeaponLvBack, btn_reset.rectTransform, 3);
                }, 0.5f);

            }
            else
            {
                Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(DYGuidType.WeaponLvBack);
            }

            // The DTO null check comes first, so IsEquipWeapon is consulted only for owned
            // weapons; unowned weapons force-end the exchange guide.
            if (m_WeaponDTO != null && !m_WeaponMgr.IsEquipWeapon(m_WeaponCfg.id))
            {
                gameObject.AddComponent<DelayCallBack>().SetAction(() =>
                {
                    Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DYGuidType.WeaponExchange, btn_equip.rectTransform, 3);
                }, 0.5f);

            }
            else
            {
                Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(DYGuidType.WeaponExchange);
            }
        }

        public override void Release()
        {
            base.Release();
        }

        /// <summary>
        /// With addListener true the panel subscribes to weapon data changes and rebuilds itself
        /// through DynamicUiInfo; with false it unsubscribes.
        /// </summary>
        protected override void RegEvent(bool addListener)
        {
            base.RegEvent(addListener);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.WeaponDataChange, new Callback(DynamicUiInfo), addListener);
        }

        /// <summary>
        /// Fields are cached in this order because DynamicUiInfo reads all of them. TryAddGuid runs
        /// last because it depends on the button states that DynamicUiInfo sets.
        /// </summary>
        public void ShowWeaponInfo(DYWeaponCfgItem weaponCfg, Action closeCallBack = null)
        {
            m_CloseCallBack = closeCallBack;
            m_WeaponMgr = Global.gApp.gSystemMgr.gWeaponMgr;
            // A null result here means the weapon is not owned, which drives every later branch.
            m_WeaponDTO = m_WeaponMgr.GetItemById(weaponCfg.id);
            m_WeaponCfg = weaponCfg;
            m_ItemCfg = Global.gApp.gGameData.ItemDataN.Get(m_WeaponCfg.id);
            m_ItemBG.image.sprite = LoadSprite(m_WeaponCfg.icon);

            // The rank image appears only when the item config's rank is 2 or higher.
            m_img_rank.gameObject.SetActive(m_ItemCfg.rank >= 2);
            DynamicUiInfo();
            TryAddGuid();
        }

        public void CloseActionNode()
        {
            select_Node.gameObject.SetActive(false);
        }

        /// <summary>
        /// Rebuilds the whole panel from the cached config and DTO. The local quality comes from
        /// the item config when the weapon is not owned and from the DTO when owned, and it later
        /// decides which skill slots are unlocked.
        /// </summary>
        private void DynamicUiInfo()
        {
            int quality = 0;
            // Lock text and purchase button start hidden on every run, so a stale state from an
            // earlier run never survives; each branch turns on only what applies.
            lockbg.gameObject.SetActive(false);
            btn_purchas.gameObject.SetActive(false);

            // Removes the previous quality effect before a new one is created in either branch.
            if (m_QualityEffect != null)
            {
                GameObject.Destroy(m_QualityEffect);
                m_QualityEffect = null;
            }

            // Locked branch: the level is fixed at 1 and attack is computed from the config
            // quality at level 1.
            if (m_WeaponDTO == null)
            {
                quality = m_ItemCfg.qua;
                txt_lvNum.text.text = "1";

                btn_equip.gameObject.SetActive(false);
                btn_purchas.gameObject.SetActive(false);
                txt_itemName.text.color = DYColorUtil.GetQualityScheme1(m_ItemCfg.GetUIShowQuality());

                double weaponAtk = m_WeaponMgr.GetWeaponAtk(m_WeaponCfg, m_ItemCfg.qua, 1);
                rankbotton.image.sprite= LoadSprite(DYUIResCfg.GetWeaponRankBottom(m_ItemCfg.GetUIShowQuality()));
                txt_atkNum.text.text = UiTools.FormateMoney(weaponAtk);
                // The effect is parented under rankbotton and reset to zero offset and unit scale;
                // its particle layer value here differs from the owned branch.
                m_QualityEffect = Global.gApp.gResMgr.InstantiateObj(DYUIResCfg.GetQualityEffect(m_ItemCfg.GetUIShowQuality()));
                m_QualityEffect.transform.SetParent(rankbotton.rectTransform);
                m_QualityEffect.transform.localPosition = Vector3.zero;
                m_QualityEffect.transform.localScale = Vector3.one;
                UiTools.AdaptParticlesLayer(m_QualityEffect, 91);


                txt_itemName.text.text = m_WeaponCfg.GetStarName();

             
                // unlock[0] names how the weapon is obtained. For DIAMONDBUY, unlock[1] is the
                // diamond price; for example, unlock {DIAMONDBUY, 300} shows 300 on the purchase
                // button, in red when CanReduceItem says the player cannot pay 300 diamonds.
                if (DYFilterTypeConstVal.DIAMONDBUY == m_WeaponCfg.unlock[0])
                {
                    btn_purchas.gameObject.SetActive(true);
                    // Builds a diamond item of the price amount only to test affordability for the
                    // label colour; nothing is spent here.
                    DYItemDTO itemDodel = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, m_WeaponCfg.unlock[1],25);
                    PurchasNum.text.text = UiTools.FormateMoney(m_WeaponCfg.unlock[1]);
                    PurchasNum.text.color = Global.gApp.gGameItemFactory.CanReduceItem(itemDodel) ? DYColorUtil.CommonBtnColor : DYColorUtil.RedColor;
                    
                }
                else if (DYFilterTypeConstVal.SEVEN_QUEST == m_WeaponCfg.unlock[0])
                {
                    UpdateWeaponLockTip(Global.gApp.gSystemMgr.gSevenQuestMgr.SystemIsEnd());
                }
                else if (DYFilterTypeConstVal.WeaponPay == m_WeaponCfg.unlock[0])
                {
                    DYFF_WeaponPayItem ff_Weapon = Global.gApp.gSystemMgr.gWeaponPayMgr.GetOverWeaponPayItem(m_WeaponCfg);
                    UpdateWeaponLockTip(ff_Weapon != null);
                }
                else if (DYFilterTypeConstVal.LotteryEvent == m_WeaponCfg.unlock[0])
                {
                    UpdateWeaponLockTip(Global.gApp.gSystemMgr.gLotteryDataMgr.CheckOpenOrOver());
                }
                else
                {
                    lockbg.gameObject.SetActive(true);
                    txt_lock.text.text = Global.gApp.gFilterFactory.GetUnFinishTips(m_WeaponCfg.unlock, m_WeaponCfg.unlockTips);
                }

                // Reset applies only to owned weapons.
                btn_reset.SetActive(false);

            }
            //解锁
            else
            {
              
                // Owned branch: the level label passes the current Lv and the maximum level for
                // this quality as the two arguments of localized tip 52113.
                int quaMaxLv = m_WeaponMgr.GetWeaponMaxLvByQuality(m_WeaponDTO);
                quality = m_WeaponDTO.GetQuality();
                double weaponAtk = m_WeaponMgr.GetWeaponAndQuaAtk(m_WeaponDTO);

                rankbotton.image.sprite = LoadSprite(DYUIResCfg.GetWeaponRankBottom(m_WeaponDTO.GetUIShowQuality()));
                txt_itemName.text.color = DYColorUtil.GetQualityScheme1(m_WeaponDTO.GetUIShowQuality());
                txt_lvNum.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(52113), m_WeaponDTO.Lv, quaMaxLv);
                txt_atkNum.text.text = UiTools.FormateMoney(weaponAtk);

                lockbg.gameObject.SetActive(false);
                // The equip button stays active even when the weapon is already equipped; the grey
                // overlay below marks that case, and OnEquipBtn handles it.
                btn_equip.gameObject.SetActive(true);
                btn_purchas.gameObject.SetActive(false);

                btn_equipgrey.gameObject.SetActive(m_WeaponMgr.IsEquipWeapon(m_WeaponCfg.id));
                m_QualityEffect = Global.gApp.gResMgr.InstantiateObj(DYUIResCfg.GetQualityEffect(m_WeaponDTO.GetUIShowQuality()));
                m_QualityEffect.transform.SetParent(rankbotton.rectTransform);
                m_QualityEffect.transform.localPosition = Vector3.zero;
                m_QualityEffect.transform.localScale = Vector3.one;
                UiTools.AdaptParticlesLayer(m_QualityEffect, 92);


                txt_itemName.text.text = m_WeaponDTO.GetStarName();
                // Reset is shown only when the weapon manager reports that this DTO can be reset.
                btn_reset.SetActive(m_WeaponMgr.IsCanWeaponReset(m_WeaponDTO));
            }

            UpdateStarInfo();

            // Each skill slot reads the config property skillqua3 to skillqua6 by name through
            // reflection and unlocks at quality 3 to 6. Renaming those properties would fail at
            // runtime, not at compile time.
            UpdateSkillUiInfo(skillNode1.rectTransform, ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>("skillqua3", m_WeaponCfg), RankId.ToQuality(quality), 3);
            UpdateSkillUiInfo(skillNode2.rectTransform, ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>("skillqua4", m_WeaponCfg), RankId.ToQuality(quality), 4);
            UpdateSkillUiInfo(skillNode3.rectTransform, ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>("skillqua5", m_WeaponCfg), RankId.ToQuality(quality), 5);
            UpdateSkillUiInfo(skillNode4.rectTransform, ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>("skillqua6", m_WeaponCfg), RankId.ToQuality(quality), 6);


            // lattice[0..3] give each stat bar's progress on a 0 to 5 scale, so lattice needs at
            // least four entries. The first value shown is the fire rate 1 / fireDT; for example,
            // fireDT 0.25 shows 4.0.
            UpdateQuabaseNode(quabaseNode1.gameObject, m_WeaponCfg.lattice[0], (1f / m_WeaponCfg.fireDT), Schedule1.image);
            UpdateQuabaseNode(quabaseNode2.gameObject, m_WeaponCfg.lattice[1], m_WeaponCfg.bulletDam, Schedule2.image);
            UpdateQuabaseNode(quabaseNode3.gameObject, m_WeaponCfg.lattice[2], m_WeaponCfg.bulletCurve, Schedule3.image);
            UpdateQuabaseNode(quabaseNode4.gameObject, m_WeaponCfg.lattice[3], m_WeaponCfg.clipSize, Schedule4.image);
        }


        /// <summary>
        /// When the system condition holds and the config price is positive, shows the purchase
        /// button priced at price, in red if unaffordable. Otherwise shows the lock text; for
        /// example, price 0 always gives the lock text, even when isSystemEnd is true.
        /// </summary>
        private void UpdateWeaponLockTip(bool isSystemEnd)
        {
            if (isSystemEnd && m_WeaponCfg.price > 0)
            {
                btn_purchas.gameObject.SetActive(true);
                DYItemDTO itemDodel = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, m_WeaponCfg.price,25);
                PurchasNum.text.text = UiTools.FormateMoney(m_WeaponCfg.price);
                PurchasNum.text.color = Global.gApp.gGameItemFactory.CanReduceItem(itemDodel) ? DYColorUtil.CommonBtnColor : DYColorUtil.RedColor;
            }
            else
            {
                lockbg.gameObject.SetActive(true);
                txt_lock.text.text = Global.gApp.gFilterFactory.GetUnFinishTips(m_WeaponCfg.unlock, m_WeaponCfg.unlockTips);
            }
        }

        /// <summary>
        /// Builds the star row. Previous stars go back to the pool, totalCount stars are taken, and
        /// all of them start dim. The first quality minus base-rank stars are then lit; for
        /// example, quality 7 with base rank 5 and three stars lights stars 0 and 1. A totalCount
        /// of 1 or less shows no stars.
        /// </summary>
        private void UpdateStarInfo()
        {
            star.gameObject.SetActive(false);
            int quality = m_ItemCfg.qua;
            if (m_WeaponDTO != null)
            {
                quality = m_WeaponDTO.GetQuality();
            }

            // Returns every star from the last run to the pool and clears m_AllStars, so the index
            // loop below starts from zero.
            star.CacheInstanceList(m_AllStars);
            int totalCount = RankId.GetStarMax(quality, RankId.Max);
            int starrank = RankId.GetBaseRank(quality);
            if (totalCount > 1)
            {
                string starIcon = DYUIResCfg.GetItemStarIcon(quality);
                string starBgIcon = DYUIResCfg.GetItemStarBgIcon(quality);

                for (int i = 0; i < totalCount; i++)
                {
                    InfoWeaponUI_star instance = star.GetInstance();
                    m_AllStars.Add(instance);
                    // Only starIcon is tested, but both the background sprite and the highlight
                    // sprite are set inside the block.
                    if (starIcon != null)
                    {
                        instance.GetComponent<Image>().sprite = LoadSprite(starBgIcon);
                        instance.highLight.SetSprite(LoadSprite(starIcon));
                    }
                    instance.highLight.SetActive(false);
                    instance.gameObject.SetActive(true);
                    // Moving each new star to the end keeps visual order equal to creation order,
                    // which the highlight loop relies on.
                    instance.transform.SetAsLastSibling();
                }
                for (int i = 0; i < quality-starrank; i++)
                {
                    m_AllStars[i].highLight.SetActive(true);
                }
            }
        }

        /// <summary>
        /// skillData[0] picks the slot kind: 1 is an attribute boost, 2 is a skill entry, and any
        /// other value hides both sub-nodes. skillData[1] is an id stored as a float and converted
        /// with IDFloatToInt. Lock icons and grey text apply while curQua is below limitQua, and
        /// child nodes are found by fixed path names.
        /// </summary>
        private void UpdateSkillUiInfo(Transform skillNode,float[] skillData, int curQua, int limitQua)
        {
            skillNode.Find("img_quaIconLock").gameObject.SetActive(curQua < limitQua);
            skillNode.Find("img_quaIcon").gameObject.SetActive(curQua >= limitQua);

            skillNode.Find("propertyup").gameObject.SetActive(skillData[0] == 1);
            skillNode.Find("skilllock").gameObject.SetActive(skillData[0] == 2);

            if (skillData[0] == 1)
            {
                Text propertyUpTxt = skillNode.Find("propertyup/txt_property").gameObject.GetComponent<Text>();
                var attrConfig = Global.gApp.gGameData.AttrTips.Get(skillData[1].IDFloatToInt());
                // Attribute type 1 shows skillData[2] as is; other types multiply by 100, so 0.15
                // is formatted as 15.
                propertyUpTxt.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(attrConfig.des), attrConfig.type == 1 ? skillData[2] : skillData[2] * 100);
                propertyUpTxt.color = curQua < limitQua ? DYColorUtil.SimpleGreyColor : DYColorUtil.DefaultColor;
            }
            else if (skillData[0] == 2)
            {
                // Skill entries take their icon and description from the entry config, and the
                // background sprite depends on the slot's unlock quality.
                DYCitiaoItem skillData1 = Global.gApp.gGameData.CitiaoDataN.Get(skillData[1].IDFloatToInt());

                Image img_skillQuaBg = skillNode.Find("skilllock/img_skillqua").gameObject.GetComponent<Image>();
                img_skillQuaBg.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillQuaBg(limitQua));
                Image img_skillIconBg = skillNode.Find("skilllock/img_skillicon").gameObject.GetComponent<Image>();
                img_skillIconBg.sprite = LoadSprite(skillData1.citiaoIcon);

                Text skillTxt = skillNode.Find("skilllock/txt_skill").gameObject.GetComponent<Text>();
                skillTxt.text = DYDataReplaceUtils.GetReplaceTips(skillData1.citiaoDesc);
                skillTxt.color = curQua < limitQua ? DYColorUtil.SimpleGreyColor : DYColorUtil.DefaultColor;
            }
        }

        /// <summary>
        /// If the weapon is already equipped, only the exchange guide ends and the panel stays
        /// open. Otherwise it plays the click sound, equips, refreshes the weapon list, rebuilds
        /// this panel and closes.
        /// </summary>
        private void OnEquipBtn()
        {
            if (m_WeaponMgr.IsEquipWeapon(m_WeaponCfg.id))
            {
                 Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(DYGuidType.WeaponExchange);
                 return;
            }
            Global.gApp.gAudioSource.ZMWave_PlayOneShot(AudioConfig.Weapon_Equip_Click, DYAudioType.DYUIAudio);
            m_WeaponMgr.EquipWeapon(m_WeaponDTO);
            FreshWeaponUi();
            DynamicUiInfo();
            TouchClose();
        }


        /// <summary>
        /// Base close runs first, then the optional callback passed to ShowWeaponInfo.
        /// </summary>
        public override void TouchClose()
        {
            base.TouchClose();
            m_CloseCallBack?.Invoke();
        }

        /// <summary>
        /// Checks the same conditions as DynamicUiInfo again at click time, so a condition that has
        /// changed since display is respected. DIAMONDBUY charges unlock[1]; the other three types
        /// charge price; any other unlock type does nothing.
        /// </summary>
        private void OnPurchasBtn()
        {
            if (DYFilterTypeConstVal.DIAMONDBUY == m_WeaponCfg.unlock[0])
            {
                DiamondBuyWeapon(m_WeaponCfg.unlock[1]);
            }
            else if (DYFilterTypeConstVal.SEVEN_QUEST == m_WeaponCfg.unlock[0])
            {
                if (Global.gApp.gSystemMgr.gSevenQuestMgr.SystemIsEnd() && m_WeaponCfg.price > 0)
                {
                    DiamondBuyWeapon(m_WeaponCfg.price);
                }
            }
            else if(DYFilterTypeConstVal.WeaponPay == m_WeaponCfg.unlock[0])
            {
                DYFF_WeaponPayItem ff_Weapon = Global.gApp.gSystemMgr.gWeaponPayMgr.GetOverWeaponPayItem(m_WeaponCfg);
                if (ff_Weapon != null)
                {
                    DiamondBuyWeapon(m_WeaponCfg.price);
                }
            }
            else if(DYFilterTypeConstVal.LotteryEvent == m_WeaponCfg.unlock[0])
            {
                if (Global.gApp.gSystemMgr.gLotteryDataMgr.CheckOpenOrOver()&&m_WeaponCfg.price>0)
                {
                    DiamondBuyWeapon(m_WeaponCfg.price);
                }
            }
        }

        /// <summary>
        /// If the player cannot pay, opens the diamond top-up prompt, whose success only rebuilds
        /// this panel; the purchase is not retried. Otherwise it deducts the diamonds, adds one of
        /// the weapon item, refreshes the weapon list and closes.
        /// </summary>
        private void DiamondBuyWeapon(double diamondCount)
        {
            DYItemDTO item = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, diamondCount, 25);
            if (!Global.gApp.gGameItemFactory.CanReduceItem(item))
            {
               var buyDiamondTips= Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI) as BuyDiamondsTipsUI;
                buyDiamondTips.SetAction(BuyDiamondsSucceed);
            }
            else
            {
                Global.gApp.gGameItemFactory.ReduceItem(item);

                // The weapon id itself is used as the item id, with count 1.
                item = DYItemDTO.GetItemDto(m_WeaponCfg.id, 1,25);
                Global.gApp.gGameItemFactory.AddItem(item, null, false);
                FreshWeaponUi();
                TouchClose();
            }
        }

        /// <summary>
        /// Rebuilds after a top-up, so the price colour reflects the new diamond balance.
        /// </summary>
        private void BuyDiamondsSucceed()
        {
            DynamicUiInfo();
        }

        /// <summary>
        /// Opens the reset window for the current DTO. The reset button is only shown when a DTO
        /// exists.
        /// </summary>
        private void OnBtnWeaponReset()
        {
            var wndObj = Global.gApp.gUiMgr.OpenUI(DYUICfg.WeaponResetUI) as WeaponResetUI;
            wndObj.FreshUi(m_WeaponDTO);
        }


        /// <summary>
        /// Each of the five pips lights when progress reaches its number; for example, progress 3
        /// lights pips 1 to 3. The value text uses one decimal, and progress is passed to
        /// SetFillAmount with 5, matching the five pips.
        /// </summary>
        private void UpdateQuabaseNode(GameObject quaNode, double progress, double atrValue, Image progressImage)
        {
            quaNode.transform.Find("Schedule/img_Scheduleicon/img_Scheduleicon1").gameObject.SetActive(progress >= 1);
            quaNode.transform.Find("Schedule/img_Scheduleicon/img_Scheduleicon2").gameObject.SetActive(progress >= 2);
            quaNode.transform.Find("Schedule/img_Scheduleicon/img_Scheduleicon3").gameObject.SetActive(progress >= 3);
            quaNode.transform.Find("Schedule/img_Scheduleicon/img_Scheduleicon4").gameObject.SetActive(progress >= 4);
            quaNode.transform.Find("Schedule/img_Scheduleicon/img_Scheduleicon5").gameObject.SetActive(progress >= 5);
            quaNode.transform.Find("txt_AtrValue").gameObject.GetComponent<Text>().text = atrValue.ToString("0.0");
            progressImage.SetFillAmount(progress, 5d);
        }

        /// <summary>
        /// After the base close, clears step 3 of the exchange guide. If WeaponUI is open, it asks
        /// that panel to add and start its own exchange guide.
        /// </summary>
        protected override void CloseUI()
        {
            base.CloseUI();
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.WeaponExchange, 3);
            WeaponUI obj = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.WeaponUI) as WeaponUI;
            if (obj != null)
            {
                obj.TryAddWeaponExchangeGuid();
                obj.TryStartWeaponExchangeGuid();
            }
        }

        /// <summary>
        /// Does nothing when WeaponUI is not open.
        /// </summary>
        private void FreshWeaponUi()
        {
            WeaponUI ui = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.WeaponUI) as WeaponUI;
            if (ui != null)
            {
                ui.FreshWeaponNode();
            }
        }

        /// <summary>
        /// Destroys the star instances this panel's pool has handed out.
        /// </summary>
        protected override void OnReleaseList()
        {
            star.ReleaseList();
        }

        /// <summary>
        /// Pool for star copies. The queue holds hidden instances ready for reuse, and mCachedList
        /// records each instance returned by GetInstance.
        /// </summary>
        [Serializable]
        public class RectTransform_InfoWeaponUI_star_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }

            [SerializeField]
            private InfoWeaponUI_star m_star;
            public InfoWeaponUI_star star { get { return m_star; } }

            /// <summary>
            /// Created lazily by the first CacheInstance call, so GetInstance has to handle a null
            /// queue.
            /// </summary>
            private Queue<InfoWeaponUI_star> mCachedInstances;
            public List<InfoWeaponUI_star> mCachedList = new List<InfoWeaponUI_star>();

            /// <summary>
            /// Dequeues until it finds a live instance; Equals(null) also catches Unity objects
            /// that have already been destroyed. If none is found, it instantiates the template and
            /// calls InternalInit. The result takes the template's parent and local transform and
            /// sits just after the template, or last when ignoreSibling is true.
            /// </summary>
            public InfoWeaponUI_star GetInstance(bool ignoreSibling = false)
            {
                InfoWeaponUI_star instance = null;
                if (mCachedInstances != null)
                {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate<InfoWeaponUI_star>(m_star);
                    instance.InternalInit();
                }
                Transform template = m_star.transform;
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
                // A reused instance is appended again, so the list can hold the same instance more
                // than once.
                mCachedList.Add(instance);
                return instance;
            }

            /// <summary>
            /// Returns false for null or destroyed instances and for instances already queued, so
            /// the same star is never queued twice. Otherwise it hides the instance and queues it;
            /// Contains scans the whole queue.
            /// </summary>
            public bool CacheInstance(InfoWeaponUI_star instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<InfoWeaponUI_star>();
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
            /// Hides the container object, pools every instance in the caller's list and then
            /// clears that list; UpdateStarInfo relies on this to empty m_AllStars.
            /// </summary>
            public void CacheInstanceList(List<InfoWeaponUI_star> instanceList)
            {
                gameObject.SetActive(false);
                foreach (InfoWeaponUI_star instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

            /// <summary>
            /// Same as the overload above, but pools the instances tracked in mCachedList.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (InfoWeaponUI_star instance in mCachedList)
                {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }

            /// <summary>
            /// Destroys the tracked instances. Queued references to them become destroyed objects,
            /// which GetInstance skips through its Equals(null) check.
            /// </summary>
            public void ReleaseList()
            {
                foreach (InfoWeaponUI_star instance in mCachedList)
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
