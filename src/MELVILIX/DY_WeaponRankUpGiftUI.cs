/*
 * Presents a timed, paid offer that moves a weapon from its current star rank to the next one,
 * with both ranks shown side by side. FreshUi must run first. It loads the pack config for the
 * given gift pack record, reads the starting star from the pack's condition array, and fills in
 * names, colours, frames, particle effects, level cap, attack, a skill preview, reward icons, the
 * price and two star rows. After that, Update counts down every frame from the pack's start time
 * and countdown and closes the window when time runs out. The pay button starts a purchase, and a
 * purchase success message also closes the window. Nested container classes keep queues of hidden
 * copies of template widgets so repeated refreshes reuse them, and each reward cell shows an item
 * icon that opens a description window.
 */
using MELVILIX.DataMgr;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// Holds the serialized widget references for the current-rank and next-rank columns, the pack
    /// state that FreshUi sets, and the lists of pooled star and reward widgets on display.
    /// </summary>
    public class WeaponRankUpGiftUI : DYBaseUI
    {
        /// <summary>
        /// Config of the weapon on offer. FreshUi sets it; the skill preview and the pay handler
        /// read it.
        /// </summary>
        private DYWeaponCfgItem m_WeaponCfg;
        private DYWeaponMgr m_WeaponMgr;

        /// <summary>
        /// Reward widgets on display. FreshUi returns all of them to the reward pool before it
        /// builds the new set, so refreshing does not pile up items.
        /// </summary>
        List<WeaponRankUpGiftUI_reward> m_AllItems;

        /// <summary>
        /// Pack config looked up by the gift pack record's Id. It supplies type, condition,
        /// countdown, rewards and payment id. Update, both star rows and the pay handler read it,
        /// so FreshUi must set it before any of them run.
        /// </summary>
        private DYFF_TriggerGiftPackItem m_CurPackItem;
        /// <summary>
        /// Runtime gift pack record passed to FreshUi. Only its Id and StartTime are read here.
        /// </summary>
        private TriggerGiftPackItem m_GiftPackDto;

        /// <summary>
        /// Optional callback that runs after every close, whatever triggered it.
        /// </summary>
        private Action m_CloseCallBack;

        /// <summary>
        /// Particle effect instantiated under the current-rank frame. It is kept so the next
        /// FreshUi can destroy it before creating a new one.
        /// </summary>
        private GameObject m_QualityEffectOld = null;

        /// <summary>
        /// Particle effect under the next-rank frame, kept for the same replace-on-refresh step.
        /// </summary>
        private GameObject m_QualityEffectNew = null;

        [SerializeField]
        private RectTransform_Text_Container m_titleTxt;
        [SerializeField]
        private RectTransform_Text_Container m_countdown;
        [SerializeField]
        private RectTransform_Container m_wepOld;
        [SerializeField]
        private RectTransform_Image_Container m_wepIconquaOld;
        [SerializeField]
        private RectTransform_Text_Container m_wepnameOld;
        [SerializeField]
        private RectTransform_Image_Container m_wepIconNodeOld;
        [SerializeField]
        private RectTransform_Container m_quaNumNodeOld;
        [SerializeField]
        private RectTransform_WeaponRankUpGiftUI_Oldstar_Container m_Oldstar;

        [SerializeField]
        private RectTransform_Container m_wepNew;
        [SerializeField]
        private RectTransform_Image_Container m_wepIconquaNew;
        [SerializeField]
        private RectTransform_Text_Container m_wepnameNew;
        [SerializeField]
        private RectTransform_Image_Container m_wepIconNodeNew;
        [SerializeField]
        private RectTransform_Container m_quaNumNodeNew;
        [SerializeField]
        private RectTransform_WeaponRankUpGiftUI_Newstar_Container m_Newstar;

        [SerializeField]
        private RectTransform_Image_Container m_LevelCapNode;
        [SerializeField]
        private RectTransform_Text_Container m_txt_LevelCapOld;
        [SerializeField]
        private RectTransform_Text_Container m_txt_LevelCapNew;

        [SerializeField]
        private RectTransform_Image_Container m_AtkNode;
        [SerializeField]
        private RectTransform_Text_Container m_txt_AtkOld;
        [SerializeField]
        private RectTransform_Text_Container m_txt_AtkNew;

        [SerializeField]
        private RectTransform_Container m_SkillNode;
        [SerializeField]
        private RectTransform_Image_Container m_skillBg;
        [SerializeField]
        private RectTransform_Image_Container m_quaicon;

        [SerializeField]
        private RectTransform_Container m_skillranktype1;
        [SerializeField]
        private RectTransform_Text_Container m_txt_skillDes1;

        [SerializeField]
        private RectTransform_Container m_skillranktype2;
        [SerializeField]
        private RectTransform_Image_Container m_img_skillqua;
        [SerializeField]
        private RectTransform_Image_Container m_img_skillIcon;
        [SerializeField]
        private RectTransform_Text_Container m_txt_skillDes2;

        [SerializeField]
        private RectTransform_WeaponRankUpGiftUI_reward_Container m_reward;

        [SerializeField]
        private RectTransform_Button_Image_Container m_payBtn;
        [SerializeField]
        private RectTransform_Text_Container m_payText;
        [SerializeField]
        private RectTransform_Text_Container m_discountTxt;

        public override void Init(string name, WndUICfg info)
        {
            // The reward list is created before the base initialisation, so it exists before any
            // FreshUi call.
            m_AllItems = new List<WeaponRankUpGiftUI_reward>();
            base.Init(name, info);
            base.ChangeLanguage();
        }

        protected override void InitOnceInfo()
        {
            // The reward template is hidden so that only pooled copies handed out by GetInstance
            // appear in the list.
            reward.gameObject.SetActive(false);
            base.InitOnceInfo();

            // The click handler and the message listener are added once here. Release removes the
            // message listener, which pairs the registration with the window's lifetime.
            m_payBtn.button.onClick.AddListener(OnPayBtn);

            RegisterListeners();
        }


        public override void Release()
        {
            // Once the purchase listener is removed, a later success message no longer reaches
            // OnPurchasedSucceed on a released window.
            UnRegisterListeners();
            base.Release();
        }

        /// <summary>
        /// Runs every frame and relies on FreshUi having set both pack fields. The end moment is
        /// StartTime plus countdown scaled by the two DateTimeUtil factors, compared with the
        /// current time from GetMills. If now has reached or passed the end, the window closes;
        /// otherwise the remaining difference is formatted into the countdown label.
        /// </summary>
        void Update()
        {
            double nowTimeSpan = DateTimeUtil.GetMills(System.DateTime.Now);
            double endTimeSpan = m_GiftPackDto.StartTime + m_CurPackItem.countdown * DateTimeUtil.m_Minute_Secs * DateTimeUtil.m_Sec_Mills;
            if (endTimeSpan <= nowTimeSpan)
            {
                // Returning here skips formatting a zero or negative remainder.
                TouchClose();
                return;
            }
            m_countdown.text.text = Global.gApp.gGameData.GetTimeLongInCurLanguageOut((endTimeSpan - nowTimeSpan));
        }

        /// <summary>
        /// Fills the whole window for one weapon and one gift pack. weaponLv only feeds the attack
        /// figures; the star rank comes from the pack config, not from the caller. A pack whose
        /// type is not 1 closes the window at once, and nothing else is filled in.
        /// </summary>
        public void FreshUi(int weaponId, int weaponLv, TriggerGiftPackItem giftPackDto, Action closeCallBack = null)
        {
            m_CloseCallBack = closeCallBack;
            m_GiftPackDto = giftPackDto;
            m_CurPackItem = Global.gApp.gGameData.TriggerGiftPack.Get(giftPackDto.Id);
            if (m_CurPackItem.type != 1)
            {
                TouchClose();
                return;
            }
            m_WeaponMgr = Global.gApp.gSystemMgr.gWeaponMgr;
            m_WeaponCfg = Global.gApp.gGameData.WeaponData.Get(weaponId);
            // Starting star: condition[1] when condition[0] equals 1001, otherwise 0. For example,
            // condition {1001, 4} gives star 4 on the old side and 5 on the new side.
            int star = 0;
            if (m_CurPackItem.condition[0] == 1001)
            {
                star = m_CurPackItem.condition[1];
            }

            // Both sides show the same weapon icon. Only frames, colours, effects and stats differ
            // between star and star+1.
            m_wepIconNodeOld.image.sprite = LoadSprite(m_WeaponCfg.icon);
            m_wepIconNodeNew.image.sprite = LoadSprite(m_WeaponCfg.icon);

            m_wepnameOld.text.text = UiTools.GetNameStarPostfix(m_WeaponCfg.GetName(), star);
            m_wepnameOld.text.color = DYColorUtil.GetQualityScheme1(RankId.ToQuality(star));
            m_wepIconquaOld.image.sprite = LoadSprite(DYUIResCfg.GetWeaponRankBottom(RankId.ToQuality(star)));

            // Any previous effect is destroyed first, so calling FreshUi again does not stack
            // particle systems under the frame.
            if (m_QualityEffectOld != null)
            {
                UnityEngine.Object.Destroy(m_QualityEffectOld);
                m_QualityEffectOld = null;
            }

            m_QualityEffectOld = Global.gApp.gResMgr.InstantiateObj(DYUIResCfg.GetQualityEffect(RankId.ToQuality(star)));
            // The effect is parented under the frame and reset to zero local position and unit
            // local scale, so it sits centred on the frame at its own size.
            m_QualityEffectOld.transform.SetParent(m_wepIconquaOld.rectTransform);
            m_QualityEffectOld.transform.localPosition = Vector3.zero;
            m_QualityEffectOld.transform.localScale = Vector3.one;

            // Both effects get the same particle layer value, so the old and new sides render
            // alike.
            UiTools.AdaptParticlesLayer(m_QualityEffectOld, 48);

            m_wepnameNew.text.text = UiTools.GetNameStarPostfix(m_WeaponCfg.GetName(), star+1);
            m_wepnameNew.text.color = DYColorUtil.GetQualityScheme1(RankId.ToQuality(star+1));
            // The new side uses the rank light sprite, where the old side uses the rank bottom
            // sprite.
            m_wepIconquaNew.image.SetSprite(LoadSprite(DYUIResCfg.GetWeaponRankLight(RankId.ToQuality(star+1))), false);

            if (m_QualityEffectNew != null)
            {
                UnityEngine.Object.Destroy(m_QualityEffectNew);
                m_QualityEffectNew = null;
            }

            m_QualityEffectNew = Global.gApp.gResMgr.InstantiateObj(DYUIResCfg.GetQualityEffect(RankId.ToQuality(star+1)));
            m_QualityEffectNew.transform.SetParent(m_wepIconquaNew.rectTransform);
            m_QualityEffectNew.transform.localPosition = Vector3.zero;
            m_QualityEffectNew.transform.localScale = Vector3.one;

            UiTools.AdaptParticlesLayer(m_QualityEffectNew, 48);

            var starCfgOld = Global.gApp.gGameData.WeaponRank.Get(star);

            var starCfgNew = Global.gApp.gGameData.WeaponRank.Get(star + 1);

            // Level cap and attack are computed for star and star+1 with the same weaponLv, so the
            // two columns differ only by the rank change.
            m_txt_LevelCapOld.text.text = m_WeaponMgr.GetWeaponMaxLvByQuality(star).ToString();
            m_txt_LevelCapNew.text.text = m_WeaponMgr.GetWeaponMaxLvByQuality(star + 1).ToString();

            m_txt_AtkOld.text.text = UiTools.FormateMoney(m_WeaponMgr.GetWeaponAtk(m_WeaponCfg, star, weaponLv));

            m_txt_AtkNew.text.text = UiTools.FormateMoney(m_WeaponMgr.GetWeaponAtk(m_WeaponCfg, star+1, weaponLv));

            // Every reward widget on display goes back to the pool (hidden and queued) before the
            // list is cleared and rebuilt.
            for (int i = 0; i < m_AllItems.Count; i++)
            {
                reward.CacheInstance(m_AllItems[i]);
            }
            m_AllItems.Clear();

            // rewards is a flat array of id/amount pairs, hence the step of 2. For example, {id1,
            // 5, id2, 10} yields two widgets. Each id is converted from double to int, and the
            // amount passes through DropGoldCount with that id before display.
            for (int i = 0; i < m_CurPackItem.rewards.Length; i += 2)
            {
                var tempRewardItem = reward.GetInstance(false);
                m_AllItems.Add(tempRewardItem);
                tempRewardItem.FreshUi(EZMath.IDDoubleToInt(m_CurPackItem.rewards[i]), DYDropMgr.DropGoldCount(EZMath.IDDoubleToInt(m_CurPackItem.rewards[i]), m_CurPackItem.rewards[i + 1]));
            }

            // The skill preview uses the quality of the next rank, not the current one.
            UpdateSkillUiInfo(RankId.ToQuality(star + 1));
            // The price text comes from the charge SDK for the pack's payment id.
            m_payText.text.text = Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr(m_CurPackItem.payId);

            UpdateOldStarInfo();

            UpdateNewStarInfo();
        }

        /// <summary>
        /// Shows the skill gained at the next quality only when nextQua is 3 to 6; any other
        /// quality hides the whole skill node. Both sub-layouts are hidden first, so at most one of
        /// them ends up visible.
        /// </summary>
        private void UpdateSkillUiInfo(int nextQua)
        {
            if (nextQua >= 3 && nextQua <= 6)
            {
                SkillNode.gameObject.SetActive(true);
                skillranktype1.gameObject.SetActive(false);
                skillranktype2.gameObject.SetActive(false);
                m_quaicon.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillRank(nextQua));
                // Reads the float array from the weapon config property named "skillqua" plus the
                // quality; for example, nextQua 4 reads skillqua4. Index 0 picks the layout, index
                // 1 is an id converted to int, and index 2 is the value that layout 1 displays.
                var skillInfo = ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>("skillqua" + nextQua, m_WeaponCfg);
                // An index-0 value other than 1 or 2 leaves the skill node visible with both
                // sub-layouts hidden.
                if (skillInfo[0] == 1)
                {
                    skillranktype1.gameObject.SetActive(true);

                    var attrItem = Global.gApp.gGameData.AttrTips.Get(EZMath.IDFloatToInt(skillInfo[1]));
                    // If the attribute entry's type is 1, the raw value fills the localized
                    // format; otherwise it is multiplied by 100, so 0.15 shows as 15.
                    m_txt_skillDes1.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(attrItem.des),
                        attrItem.type == 1 ? skillInfo[2] : skillInfo[2] * 100);
                }
                else if (skillInfo[0] == 2)
                {
                    // Layout 2 shows a CitiaoDataN entry's icon and its description after
                    // DYDataReplaceUtils substitution.
                    skillranktype2.gameObject.SetActive(true);
                    m_img_skillqua.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillQuaBg(nextQua));

                    var citiaoItem = Global.gApp.gGameData.CitiaoDataN.Get(EZMath.IDFloatToInt(skillInfo[1]));

                    m_img_skillIcon.image.sprite = LoadSprite(citiaoItem.citiaoIcon);
                    m_txt_skillDes2.text.text = DYDataReplaceUtils.GetReplaceTips(citiaoItem.citiaoDesc);
                }

            }
            else
            {
                SkillNode.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Star widgets on display in the current-rank row. They are returned to the pool at each
        /// refresh.
        /// </summary>
        private List<WeaponRankUpGiftUI_Oldstar> m_AllOldStars = new List<WeaponRankUpGiftUI_Oldstar>();
        /// <summary>
        /// Rebuilds the current-rank star row. Previous stars are hidden and queued first.
        /// GetStarMax then gives the number of slots and GetBaseRank the first star of that tier,
        /// and star - baseStar slots are lit. For example, if star is 7 and both calls return 5,
        /// five slots are made and the first two are lit. When GetStarMax returns 1 or less, no
        /// stars are shown.
        /// </summary>
        private void UpdateOldStarInfo()
        {
            Oldstar.gameObject.SetActive(false);

            int star = 0;
            if (m_CurPackItem.condition[0] == 1001)
            {
                star = m_CurPackItem.condition[1];
            }

            Oldstar.CacheInstanceList(m_AllOldStars);

            int maxStar = RankId.GetStarMax(star);
            int baseStar = RankId.GetBaseRank(star);
            if (maxStar > 1)
            {
                // The star and background sprites are applied only when the star icon name is
                // non-null; otherwise the copies keep the template's sprites.
                string iconstar = DYUIResCfg.GetItemStarIcon(star);
                string iconstarBg = DYUIResCfg.GetItemStarBgIcon(star);


                for (int i = 0; i < maxStar; i++)
                {
                    // GetInstance places each copy right after the template. SetAsLastSibling
                    // below then moves it to the end, so the row ends up in creation order.
                    var temp = Oldstar.GetInstance(false);
                    m_AllOldStars.Add(temp);

                    if (iconstar != null)
                    {
                        temp.GetComponent<Image>().sprite = LoadSprite(iconstarBg);
                        temp.highLight.SetSprite(LoadSprite(iconstar), false);
                    }
                    temp.highLight.SetActive(false);
                    temp.gameObject.SetActive(true);
                    temp.transform.SetAsLastSibling();
                }

                // Highlighting relies on list index matching creation order, so star - baseStar
                // must not exceed maxStar or the index goes out of range.
                for (int i = 0; i < star - baseStar; i++)
                {
                    m_AllOldStars[i].highLight.SetActive(true);
                }
            }

        }

        /// <summary>
        /// Star widgets on display in the next-rank row, pooled again at each refresh.
        /// </summary>
        private List<WeaponRankUpGiftUI_Newstar> m_AllNewStars = new List<WeaponRankUpGiftUI_Newstar>();
        /// <summary>
        /// Builds the star row the same way as UpdateOldStarInfo, but for condition[1] + 1. When
        /// condition[0] is not 1001, the row is built for star 0.
        /// </summary>
        private void UpdateNewStarInfo()
        {
            Newstar.gameObject.SetActive(false);

            int star = 0;
            if (m_CurPackItem.condition[0] == 1001)
            {
                star = m_CurPackItem.condition[1] + 1;
            }

            Newstar.CacheInstanceList(m_AllNewStars);

            int maxStar = RankId.GetStarMax(star);
            int baseStar = RankId.GetBaseRank(star);
            if (maxStar > 1)
            {
                string iconstar = DYUIResCfg.GetItemStarIcon(star);
                string iconstarBg = DYUIResCfg.GetItemStarBgIcon(star);


                for (int i = 0; i < maxStar; i++)
                {
                    var temp = Newstar.GetInstance(false);
                    m_AllNewStars.Add(temp);

                    if (iconstar != null)
                    {
                        temp.GetComponent<Image>().sprite = LoadSprite(iconstarBg);
                        temp.highLight.SetSprite(LoadSprite(iconstar), false);
                    }
                    temp.highLight.SetActive(false);
                    temp.gameObject.SetActive(true);
                    temp.transform.SetAsLastSibling();
                }

                for (int i = 0; i < star - baseStar; i++)
                {
                    m_AllNewStars[i].highLight.SetActive(true);
                }
            }

        }

        /// <summary>
        /// Tells the trigger gift pack manager which weapon is being bought, then starts the store
        /// purchase for the pack's payment id. The window stays open and closes only when the
        /// success message arrives.
        /// </summary>
        private void OnPayBtn()
        {
            Global.gApp.gSystemMgr.gTriggerGiftPackMgr.BuyWeaponTriggerGiftPack(m_WeaponCfg.id);
            Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProduct(m_CurPackItem.payId);
        }

        /// <summary>
        /// Every close path (countdown expiry, wrong pack type, purchase success) runs through
        /// here, so the callback fires after the base close each time.
        /// </summary>
        public override void TouchClose()
        {
            base.TouchClose();
            m_CloseCallBack?.Invoke();
        }

        /// <summary>
        /// The id carried by the message is not checked, so any success message of this kind closes
        /// the window.
        /// </summary>
        private void OnPurchasedSucceed(int id)
        {
            TouchClose();
        }

        private void RegisterListeners()
        {
            Global.gApp.gMsgDispatcher.AddListener<int>(MsgIds.BuyTriggerGiftPackProductSucess, OnPurchasedSucceed);

        }

        private void UnRegisterListeners()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<int>(MsgIds.BuyTriggerGiftPackProductSucess, OnPurchasedSucceed);

        }



        #region components
        /// <summary>
        /// Read-only accessors for the serialized widget references; the methods above use these
        /// and the fields interchangeably.
        /// </summary>
        public RectTransform_Text_Container titleTxt
        {
            get
            {
                return this.m_titleTxt;
            }
        }
        public RectTransform_Text_Container countdown
        {
            get
            {
                return this.m_countdown;
            }
        }
        public RectTransform_Container wepOld
        {
            get
            {
                return this.m_wepOld;
            }
        }
        public RectTransform_Image_Container wepIconquaOld
        {
            get
            {
                return this.m_wepIconquaOld;
            }
        }
        public RectTransform_Text_Container wepnameOld
        {
            get
            {
                return this.m_wepnameOld;
            }
        }
        public RectTransform_Image_Container wepIconNodeOld
        {
            get
            {
                return this.m_wepIconNodeOld;
            }
        }
        public RectTransform_Container quaNumNodeOld
        {
            get
            {
                return this.m_quaNumNodeOld;
            }
        }
        public RectTransform_WeaponRankUpGiftUI_Oldstar_Container Oldstar
        {
            get
            {
                return this.m_Oldstar;
            }
        }
        public RectTransform_Container wepNew
        {
            get
            {
                return this.m_wepNew;
            }
        }
        public RectTransform_Image_Container wepIconquaNew
        {
            get
            {
                return this.m_wepIconquaNew;
            }
        }
        public RectTransform_Text_Container wepnameNew
        {
            get
            {
                return this.m_wepnameNew;
            }
        }
        public RectTransform_Image_Container wepIconNodeNew
        {
            get
            {
                return this.m_wepIconNodeNew;
            }
        }
        public RectTransform_Container quaNumNodeNew
        {
            get
            {
                return this.m_quaNumNodeNew;
            }
        }
        public RectTransform_WeaponRankUpGiftUI_Newstar_Container Newstar
        {
            get
            {
                return this.m_Newstar;
            }
        }
        public RectTransform_Image_Container LevelCapNode
        {
            get
            {
                return this.m_LevelCapNode;
            }
        }
        public RectTransform_Text_Container txt_LevelCapOld
        {
            get
            {
                return this.m_txt_LevelCapOld;
            }
        }
        public RectTransform_Text_Container txt_LevelCapNew
        {
            get
            {
                return this.m_txt_LevelCapNew;
            }
        }
        public RectTransform_Image_Container AtkNode
        {
            get
            {
                return this.m_AtkNode;
            }
        }
        public RectTransform_Text_Container txt_AtkOld
        {
            get
            {
                return this.m_txt_AtkOld;
            }
        }
        public RectTransform_Text_Container txt_AtkNew
        {
            get
            {
                return this.m_txt_AtkNew;
            }
        }
        public RectTransform_Container SkillNode
        {
            get
            {
                return this.m_SkillNode;
            }
        }
        public RectTransform_Image_Container skillBg
        {
            get
            {
                return this.m_skillBg;
            }
        }
        public RectTransform_Image_Container quaicon
        {
            get
            {
                return this.m_quaicon;
            }
        }
        public RectTransform_Container skillranktype1
        {
            get
            {
                return this.m_skillranktype1;
            }
        }
        public RectTransform_Text_Container txt_skillDes1
        {
            get
            {
                return this.m_txt_skillDes1;
            }
        }
        public RectTransform_Container skillranktype2
        {
            get
            {
                return this.m_skillranktype2;
            }
        }
        public RectTransform_Image_Container img_skillqua
        {
            get
            {
                return this.m_img_skillqua;
            }
        }
        public RectTransform_Image_Container img_skillIcon
        {
            get
            {
                return this.m_img_skillIcon;
            }
        }
        public RectTransform_Text_Container txt_skillDes2
        {
            get
            {
                return this.m_txt_skillDes2;
            }
        }
        public RectTransform_WeaponRankUpGiftUI_reward_Container reward
        {
            get
            {
                return this.m_reward;
            }
        }
        public RectTransform_Button_Image_Container payBtn
        {
            get
            {
                return this.m_payBtn;
            }
        }
        public RectTransform_Text_Container payText
        {
            get
            {
                return this.m_payText;
            }
        }
        public RectTransform_Text_Container discountTxt
        {
            get
            {
                return this.m_discountTxt;
            }
        }
        #endregion

        /// <summary>
        /// Serialized holder for a next-rank star template plus a queue of hidden copies for reuse.
        /// Copies come from GetInstance and go back through CacheInstance or CacheInstanceList.
        /// Unlike the reward container, this one neither activates the copies it hands out nor
        /// keeps a list of them, so the caller activates them.
        /// </summary>
        [Serializable]
        public class RectTransform_WeaponRankUpGiftUI_Newstar_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject
            {
                get { return this.m_GameObject; }
            }

            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform
            {
                get { return this.m_rectTransform; }
            }

            [SerializeField]
            private WeaponRankUpGiftUI_Newstar m_Newstar;
            public WeaponRankUpGiftUI_Newstar Newstar
            {
                get { return this.m_Newstar; }
            }

            /// <summary>
            /// Created lazily by the first CacheInstance. Until then it is null and GetInstance
            /// always instantiates new copies.
            /// </summary>
            private Queue<WeaponRankUpGiftUI_Newstar> mCachedInstances;

            public WeaponRankUpGiftUI_Newstar GetInstance(bool ignoreSibling = false)
            {
                WeaponRankUpGiftUI_Newstar mInstance = null;
                if (this.mCachedInstances != null)
                {
                    // Dequeues until a live instance appears. Equals(null) also catches Unity
                    // objects destroyed while queued, and those are dropped.
                    while (mInstance == null || mInstance.Equals(null))
                    {
                        if (this.mCachedInstances.Count <= 0)
                        {
                            break;
                        }
                        mInstance = this.mCachedInstances.Dequeue();
                    }
                }

                if (mInstance == null || mInstance.Equals(null))
                {
                    mInstance = GameObject.Instantiate(m_Newstar);
                }

                Transform mTarget = this.m_Newstar.transform;
                Transform mTransform = mInstance.transform;

                // The copy takes the template's parent and local transform, so it lands exactly
                // where the template sits.
                mTransform.SetParent(mTarget.parent);
                mTransform.localPosition = mTarget.localPosition;
                mTransform.localRotation = mTarget.localRotation;
                mTransform.localScale = mTarget.localScale;

                if (!ignoreSibling)
                {
                    // By default the copy goes right after the template; with ignoreSibling it
                    // goes to the end of the parent instead.
                    mTransform.SetSiblingIndex(mTarget.GetSiblingIndex() + 1);
                }
                else
                {
                    mTransform.SetAsLastSibling();
                }

                return mInstance;
            }

            public bool CacheInstance(WeaponRankUpGiftUI_Newstar instance)
            {
                // Null or destroyed instances are refused, and the method returns false.
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (this.mCachedInstances == null)
                {
                    this.mCachedInstances = new Queue<WeaponRankUpGiftUI_Newstar>();
                }

                // Contains scans the queue so an instance already cached is not queued twice; in
                // that case the method returns false.
                if (this.mCachedInstances.Contains(instance))
                {
                    return false;
                }

                // Deactivated before queuing so pooled copies are not left visible.
                instance.gameObject.SetActive(false);
                this.mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Hides the container's own GameObject, pools every instance in the list, and clears
            /// the list, leaving the caller's list empty for rebuilding.
            /// </summary>
            public void CacheInstanceList(List<WeaponRankUpGiftUI_Newstar> instanceList)
            {
                gameObject.SetActive(false);
                for (int i = 0; i < instanceList.Count; i++)
                {
                    CacheInstance(instanceList[i]);
                }
                instanceList.Clear();
            }
        }



        /// <summary>
        /// The same pooling for current-rank star widgets, with the same lazy queue, dead-entry
        /// skipping and duplicate check.
        /// </summary>
        [Serializable]
        public class RectTransform_WeaponRankUpGiftUI_Oldstar_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject
            {
                get { return this.m_GameObject; }
            }

            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform
            {
                get { return this.m_rectTransform; }
            }

            [SerializeField]
            private WeaponRankUpGiftUI_Oldstar m_Oldstar;
            public WeaponRankUpGiftUI_Oldstar Oldstar
            {
                get { return this.m_Oldstar; }
            }

            private Queue<WeaponRankUpGiftUI_Oldstar> mCachedInstances;

            public WeaponRankUpGiftUI_Oldstar GetInstance(bool ignoreSibling = false)
            {
                WeaponRankUpGiftUI_Oldstar mInstance = null;
                if (this.mCachedInstances != null)
                {
                    while (mInstance == null || mInstance.Equals(null))
                    {
                        if (this.mCachedInstances.Count <= 0)
                        {
                            break;
                        }
                        mInstance = this.mCachedInstances.Dequeue();
                    }
                }

                if (mInstance == null || mInstance.Equals(null))
                {
                    mInstance = GameObject.Instantiate(m_Oldstar);
                }

                Transform mTarget = this.m_Oldstar.transform;
                Transform mTransform = mInstance.transform;

                mTransform.SetParent(mTarget.parent);
                mTransform.localPosition = mTarget.localPosition;
                mTransform.localRotation = mTarget.localRotation;
                mTransform.localScale = mTarget.localScale;

                if (!ignoreSibling)
                {
                    mTransform.SetSiblingIndex(mTarget.GetSiblingIndex() + 1);
                }
                else
                {
                    mTransform.SetAsLastSibling();
                }

                return mInstance;
            }

            public bool CacheInstance(WeaponRankUpGiftUI_Oldstar instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (this.mCachedInstances == null)
                {
                    this.mCachedInstances = new Queue<WeaponRankUpGiftUI_Oldstar>();
                }

                if (this.mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);
                this.mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<WeaponRankUpGiftUI_Oldstar> instanceList)
            {
                gameObject.SetActive(false);
                for (int i = 0; i < instanceList.Count; i++)
                {
                    CacheInstance(instanceList[i]);
                }
                instanceList.Clear();
            }



        }


        /// <summary>
        /// Pooling for reward widgets. Unlike the star containers, GetInstance runs InternalInit on
        /// freshly made copies, activates every copy it returns, and records each one in
        /// mCachedList.
        /// </summary>
        [Serializable]
        public class RectTransform_WeaponRankUpGiftUI_reward_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject
            {
                get { return this.m_GameObject; }
            }

            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform
            {
                get { return this.m_rectTransform; }
            }

            [SerializeField]
            private WeaponRankUpGiftUI_reward m_reward;
            public WeaponRankUpGiftUI_reward reward
            {
                get { return this.m_reward; }
            }

            private Queue<WeaponRankUpGiftUI_reward> mCachedInstances;

            public WeaponRankUpGiftUI_reward GetInstance(bool ignoreSibling = false)
            {
                WeaponRankUpGiftUI_reward mInstance = null;
                if (this.mCachedInstances != null)
                {
                    while (mInstance == null || mInstance.Equals(null))
                    {
                        if (this.mCachedInstances.Count <= 0)
                        {
                            break;
                        }
                        mInstance = this.mCachedInstances.Dequeue();
                    }
                }

                if (mInstance == null || mInstance.Equals(null))
                {
                    mInstance = GameObject.Instantiate(m_reward);
                    // InternalInit runs only on newly instantiated copies, not on copies taken
                    // from the queue.
                    mInstance.InternalInit();
                }

                Transform mTarget = this.m_reward.transform;
                Transform mTransform = mInstance.transform;

                mTransform.SetParent(mTarget.parent);
                mTransform.localPosition = mTarget.localPosition;
                mTransform.localRotation = mTarget.localRotation;
                mTransform.localScale = mTarget.localScale;

                if (!ignoreSibling)
                {
                    mTransform.SetSiblingIndex(mTarget.GetSiblingIndex() + 1);
                }
                else
                {
                    mTransform.SetAsLastSibling();
                }

                mInstance.gameObject.SetActive(true);
                // Every handed-out instance is appended, reused ones included, so the same copy
                // can appear more than once in mCachedList.
                this.mCachedList.Add(mInstance);

                return mInstance;
            }

            public bool CacheInstance(WeaponRankUpGiftUI_reward instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (this.mCachedInstances == null)
                {
                    this.mCachedInstances = new Queue<WeaponRankUpGiftUI_reward>();
                }

                if (this.mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);
                this.mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<WeaponRankUpGiftUI_reward> instanceList)
            {
                gameObject.SetActive(false);
                for (int i = 0; i < instanceList.Count; i++)
                {
                    CacheInstance(instanceList[i]);
                }
                instanceList.Clear();
            }


            /// <summary>
            /// Instances handed out by GetInstance. The parameterless CacheInstanceList and
            /// ReleaseList read it.
            /// </summary>
            private List<WeaponRankUpGiftUI_reward> mCachedList = new List<WeaponRankUpGiftUI_reward>();

            /// <summary>
            /// Returns everything in mCachedList to the queue. Repeated entries are skipped by
            /// CacheInstance's Contains check, and the list is then cleared.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                for (int i = 0; i < this.mCachedList.Count; i++)
                {
                    CacheInstance(this.mCachedList[i]);
                }
                this.mCachedList.Clear();
            }
            /// <summary>
            /// Calls InternalRelease on each handed-out instance, then forgets them without putting
            /// them in the queue.
            /// </summary>
            public void ReleaseList()
            {
                for (int i = 0; i < this.mCachedList.Count; i++)
                {
                    this.mCachedList[i].InternalRelease();
                }
                this.mCachedList.Clear();
            }



        }
    }
    /// <summary>
    /// One reward cell: a button holding an item icon node, which opens the item description window
    /// when clicked.
    /// </summary>
    public class WeaponRankUpGiftUI_reward : DYBaseResUI
    {
        [SerializeField]
        private RectTransform_Button_Image_Container m_Btn;
        private int m_ItemId;
        private double m_ItemCount;

        private ItemIconNode m_ItemUi;

        /// <summary>
        /// The icon node is created once under the button and reused on later calls. Listeners are
        /// cleared before the handler is added, so repeated calls leave exactly one handler.
        /// SetAsLastSibling moves the cell to the end, so cells appear in the order FreshUi is
        /// called rather than where GetInstance placed them.
        /// </summary>
        public void FreshUi(int itemId, double itemCount)
        {
            m_ItemId = itemId;
            m_ItemCount = itemCount;
            if (m_ItemUi == null)
            {
                m_ItemUi = DYUIResCfg.GetItemIconNode(m_Btn.rectTransform);
            }
            m_ItemUi.Init(itemId, m_ItemCount);
            m_Btn.button.onClick.RemoveAllListeners();
            m_Btn.button.onClick.AddListener(OnItemBtn);
            double hasCount = Global.gApp.gGameItemFactory.GetItemCount(itemId);
            // The count colour is reset to the default on every refresh.
            m_ItemUi.ItemNum.text.color = DYColorUtil.DefaultColor;
            base.gameObject.SetActive(true);
            transform.SetAsLastSibling();
        }

        /// <summary>
        /// Opens the item description window and shows the id and count stored by the last FreshUi.
        /// </summary>
        private void OnItemBtn()
        {
            ItemDescUI mDescUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI;

            mDescUI.ShowDes(m_ItemId, m_ItemCount);
        }


        public RectTransform_Button_Image_Container Btn
        {
            get
            {
                return this.m_Btn;
            }
        }
    }
}
