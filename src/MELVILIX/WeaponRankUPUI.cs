/*
 * Builds the weapon rank-up window from the weapon record passed to FreshUi. FreshUi caches the
 * record, its config and the weapon manager, then fills the current and next columns, the skill
 * node, the star rows and the cost rows. Star and cost rows are clones of hidden templates tracked
 * in m_Clones, and the two quality effects are tracked apart from them. Every FreshUi therefore
 * first removes what the previous one made. The rank-up button uses the same cached record and
 * GetCurItemCost to check, raise the quality, pay and open the result window.
 */
using MELVILIX.DataMgr;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// Weapon rank-up window: the weapon at its current and next quality (name, frame, stars,
    /// level cap, attack, the skill the next quality brings), the items the step costs, and the
    /// rank-up button. The costs come from WeaponRank at the current quality, the strengthened
    /// column for items of rank 2 and up, as DYWeaponMgr.WeaponCanQualityLvUp checks them.
    /// </summary>
    public class WeaponRankUPUI : DYBaseUI
    {
        /// <summary>
        /// Set only by FreshUi and read by GetCurItemCost, UpdateCostItems and OnBtnRankUp, so
        /// FreshUi must run before the rank-up button is pressed.
        /// </summary>
        private DYWeaponItemDTO m_WeaponDTO;
        private DYWeaponCfgItem m_WeaponCfg;
        private DYWeaponMgr m_WeaponMgr;

        /// <summary>
        /// The star and cost-row clones shown now; the next FreshUi replaces them.
        /// </summary>
        private readonly List<GameObject> m_Clones = new List<GameObject>();

        /// <summary>
        /// Kept so the next FreshUi can destroy the effect made before it; these start null, so the
        /// first call destroys nothing.
        /// </summary>
        private GameObject m_QualityEffectOld;
        private GameObject m_QualityEffectNew;

        [SerializeField]
        private RectTransform_Button_Image_Container m_Close;

        [SerializeField]
        private RectTransform_Image_Container m_wepIconquaOld;
        [SerializeField]
        private RectTransform_Text_Container m_wepnameOld;
        [SerializeField]
        private RectTransform_Image_Container m_wepIconNodeOld;
        [SerializeField]
        private RectTransform_Container m_Oldstar;

        [SerializeField]
        private RectTransform_Image_Container m_wepIconquaNew;
        [SerializeField]
        private RectTransform_Text_Container m_wepnameNew;
        [SerializeField]
        private RectTransform_Image_Container m_wepIconNodeNew;
        [SerializeField]
        private RectTransform_Container m_Newstar;

        [SerializeField]
        private RectTransform_Text_Container m_txt_LevelCapOld;
        [SerializeField]
        private RectTransform_Text_Container m_txt_LevelCapNew;
        [SerializeField]
        private RectTransform_Text_Container m_txt_AtkOld;
        [SerializeField]
        private RectTransform_Text_Container m_txt_AtkNew;

        [SerializeField]
        private RectTransform_Container m_SkillNode;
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
        private RectTransform_Container m_item;

        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_RankUp;

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            // The guide step on the weapon screen's rank-up button ends here; the next one points
            // at this window's button once it has laid out.
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.WeaponRankUp, GuideType.MaskEnable);
            gameObject.AddComponent<DelayCallBack>().SetAction(() =>
            {
                Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DYGuidType.WeaponRankUp, m_btn_RankUp.rectTransform, 2);
            }, 0.5f, true);
            ChangeLanguage();
        }

        protected override void InitOnceInfo()
        {
            // The templates stay hidden; only their clones are shown.
            m_item.gameObject.SetActive(false);
            m_Oldstar.gameObject.SetActive(false);
            m_Newstar.gameObject.SetActive(false);
            base.InitOnceInfo();

            m_Close.button.onClick.AddListener(TouchClose);
            m_btn_RankUp.button.onClick.AddListener(OnBtnRankUp);
        }

        public void FreshUi(DYWeaponItemDTO weaponDTO)
        {
            m_WeaponMgr = Global.gApp.gSystemMgr.gWeaponMgr;
            m_WeaponDTO = weaponDTO;
            m_WeaponCfg = Global.gApp.gGameData.WeaponData.Get(weaponDTO.Id);

            // The quality values are integers one apart. They feed the level cap, attack and stars
            // directly, while the skill node gets nextQua converted by RankId.ToQuality.
            int qua = weaponDTO.GetQuality();
            int nextQua = qua + 1;

            // Unity defers Destroy until after the current frame's update, so the old clones stay
            // as siblings until then; new clones go after them through SetAsLastSibling and keep
            // their own order.
            foreach (GameObject clone in m_Clones)
            {
                UnityEngine.Object.Destroy(clone);
            }
            m_Clones.Clear();

            m_wepIconNodeOld.image.sprite = LoadSprite(m_WeaponCfg.icon);
            m_wepIconNodeNew.image.sprite = LoadSprite(m_WeaponCfg.icon);

            // The argument 0 fills the old column and 1 the new column for the name, colour, frame
            // and effect.
            m_wepnameOld.text.text = weaponDTO.GetStarName(0);
            m_wepnameOld.text.color = DYColorUtil.GetQualityScheme1(weaponDTO.GetUIShowQuality(0));
            m_wepIconquaOld.image.sprite = LoadSprite(DYUIResCfg.GetWeaponRankBottom(weaponDTO.GetUIShowQuality(0)));
            m_QualityEffectOld = ReplaceQualityEffect(m_QualityEffectOld, weaponDTO.GetUIShowQuality(0), m_wepIconquaOld.rectTransform);

            m_wepnameNew.text.text = weaponDTO.GetStarName(1);
            m_wepnameNew.text.color = DYColorUtil.GetQualityScheme1(weaponDTO.GetUIShowQuality(1));
            m_wepIconquaNew.image.SetSprite(LoadSprite(DYUIResCfg.GetWeaponRankLight(weaponDTO.GetUIShowQuality(1))), false);
            m_QualityEffectNew = ReplaceQualityEffect(m_QualityEffectNew, weaponDTO.GetUIShowQuality(1), m_wepIconquaNew.rectTransform);

            m_txt_LevelCapOld.text.text = m_WeaponMgr.GetWeaponMaxLvByQuality(qua).ToString();
            m_txt_LevelCapNew.text.text = m_WeaponMgr.GetWeaponMaxLvByQuality(nextQua).ToString();
            // Both attack values use the weapon's current Lv, so the difference shown comes from
            // quality alone.
            m_txt_AtkOld.text.text = UiTools.FormateMoney(m_WeaponMgr.GetWeaponAtk(m_WeaponCfg, qua, weaponDTO.Lv));
            m_txt_AtkNew.text.text = UiTools.FormateMoney(m_WeaponMgr.GetWeaponAtk(m_WeaponCfg, nextQua, weaponDTO.Lv));

            UpdateSkillUiInfo(RankId.ToQuality(nextQua));
            UpdateStars(qua, nextQua);
            UpdateCostItems();
        }

        /// <summary>
        /// The effect under a quality frame is replaced, never stacked.
        /// </summary>
        private GameObject ReplaceQualityEffect(GameObject old, int quality, RectTransform parent)
        {
            if (old != null)
            {
                UnityEngine.Object.Destroy(old);
            }
            GameObject effect = Global.gApp.gResMgr.InstantiateObj(DYUIResCfg.GetQualityEffect(quality));
            effect.transform.SetParent(parent);
            effect.transform.localPosition = Vector3.zero;
            effect.transform.localScale = Vector3.one;
            UiTools.AdaptParticlesLayer(effect, m_UiInfo.Order + 1, false);
            return effect;
        }

        private void UpdateSkillUiInfo(int nextQua)
        {
            // Only next qualities 3 to 6 bring a skill; other qualities hide the node.
            if (nextQua < 3 || nextQua > 6)
            {
                // With nextQua 2 or 7, the node hides and no skill property is read.
                m_SkillNode.gameObject.SetActive(false);
                return;
            }

            m_SkillNode.gameObject.SetActive(true);
            // Both layouts are hidden first, so a weapon whose skill uses the other layout, or
            // neither, does not keep the previous weapon's layout on screen.
            m_skillranktype1.gameObject.SetActive(false);
            m_skillranktype2.gameObject.SetActive(false);
            m_quaicon.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillRank(nextQua));
            // skillInfo[0] picks the layout: 1 an attribute, 2 a citiao. skillInfo[1] is its id.
            var skillInfo = ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>("skillqua" + nextQua, m_WeaponCfg);
            // The property name is built from the quality, so nextQua 4 reads skillqua4; a missing
            // or short array leaves the node showing only its quality icon.
            if (skillInfo == null || skillInfo.Length < 2)
            {
                return;
            }
            if (skillInfo[0] == 1)
            {
                m_skillranktype1.gameObject.SetActive(true);
                var attrItem = Global.gApp.gGameData.AttrTips.Get(EZMath.IDFloatToInt(skillInfo[1]));
                // Attributes of type 1 show skillInfo[2] as it is; others are scaled by 100, so
                // 0.15 shows as 15 in the localized description's format slot.
                m_txt_skillDes1.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(attrItem.des),
                    attrItem.type == 1 ? skillInfo[2] : skillInfo[2] * 100);
            }
            else if (skillInfo[0] == 2)
            {
                m_skillranktype2.gameObject.SetActive(true);
                m_img_skillqua.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillQuaBg(nextQua));
                var citiaoItem = Global.gApp.gGameData.CitiaoDataN.Get(EZMath.IDFloatToInt(skillInfo[1]));
                m_img_skillIcon.image.sprite = LoadSprite(citiaoItem.citiaoIcon);
                m_txt_skillDes2.text.text = DYDataReplaceUtils.GetReplaceTips(citiaoItem.citiaoDesc);
            }
        }

        /// <summary>
        /// One star slot per star the rank can hold; the stars above the rank's base rank are lit.
        /// </summary>
        private void UpdateStars(int oldRank, int newRank)
        {
            // A rank whose star maximum is 1 or less gets no star row at all.
            int maxStar = RankId.GetStarMax(oldRank, RankId.Max);
            if (maxStar > 1)
            {
                string iconstar = DYUIResCfg.GetItemStarIcon(oldRank);
                string iconstarBg = DYUIResCfg.GetItemStarBgIcon(oldRank);
                for (int i = 0; i < maxStar; i++)
                {
                    var star = AddClone<WeaponRankUPUI_Oldstar>(m_Oldstar);
                    // When the rank has no star icon, the clones keep the template's own
                    // background and lit sprites.
                    if (iconstar != null)
                    {
                        star.GetComponent<Image>().sprite = LoadSprite(iconstarBg);
                        star.highLight.SetSprite(LoadSprite(iconstar), false);
                    }
                    // Lit slots count up from the rank's base rank. If GetBaseRank gave 4 for rank
                    // 6 and GetStarMax gave 3, slots 0 and 1 would be lit and slot 2 dark.
                    star.highLight.SetActive(i < oldRank - RankId.GetBaseRank(oldRank));
                }
            }

            maxStar = RankId.GetStarMax(newRank, RankId.Max);
            if (maxStar > 1)
            {
                string iconstar = DYUIResCfg.GetItemStarIcon(newRank);
                string iconstarBg = DYUIResCfg.GetItemStarBgIcon(newRank);
                for (int i = 0; i < maxStar; i++)
                {
                    var star = AddClone<WeaponRankUPUI_Newstar>(m_Newstar);
                    if (iconstar != null)
                    {
                        star.GetComponent<Image>().sprite = LoadSprite(iconstarBg);
                        star.highLight.SetSprite(LoadSprite(iconstar), false);
                    }
                    star.highLight.SetActive(i < newRank - RankId.GetBaseRank(newRank));
                }
            }
        }

        /// <summary>
        /// A shown clone of the hidden template, placed last beside it, so the clones keep their order.
        /// </summary>
        private T AddClone<T>(RectTransform_Container template) where T : Component
        {
            GameObject go = GameObject.Instantiate(template.gameObject);
            // Passing false for worldPositionStays keeps the template's local position, rotation
            // and scale under the same parent.
            go.transform.SetParent(template.rectTransform.parent, false);
            go.SetActive(true);
            go.transform.SetAsLastSibling();
            // Recorded so the next FreshUi destroys it; GetComponent returns null when the
            // template has no T component.
            m_Clones.Add(go);
            return go.GetComponent<T>();
        }

        /// <summary>
        /// Cost pairs [itemId, count] of the current quality step, or an empty array at the top
        /// quality.
        /// </summary>
        private double[] GetCurItemCost()
        {
            DYWeaponRankItem rankCfg = Global.gApp.gGameData.WeaponRank.Get(m_WeaponDTO.GetQuality());
            if (rankCfg == null)
            {
                return new double[0];
            }
            DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(m_WeaponDTO.Id);
            // The rank is read from the item table under the weapon's own id.
            return itemItem.rank >= 2 ? rankCfg.sQuaItemCost : rankCfg.itemCost;
        }

        private void UpdateCostItems()
        {
            double[] cost = GetCurItemCost();
            // The array holds pairs, so i steps by 2. [a, 5, b, 20] makes two rows, and a trailing
            // odd element is never read because i + 1 must stay in range.
            for (int i = 0; i + 1 < cost.Length; i += 2)
            {
                AddClone<WeaponRankUPUI_item>(m_item).FreshUi(EZMath.IDDoubleToInt(cost[i]), cost[i + 1]);
            }
            // Only the image is greyed and the button stays clickable, so OnBtnRankUp decides what
            // a press does in every state.
            m_btn_RankUp.image.SetGray(m_WeaponMgr.WeaponCanQualityLvUp(m_WeaponDTO) != 1);
        }

        /// <summary>
        /// Raises the quality, then pays the step's items (the weapon card refreshes on that item
        /// change, so it shows the new cap and attack), then shows the result window. Short of an
        /// item, its description (with where to get it) opens instead.
        /// </summary>
        private void OnBtnRankUp()
        {
            // Guide step 2 ends on any press, whether or not the rank-up then goes through.
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.WeaponRankUp, 2);

            int state = m_WeaponMgr.WeaponCanQualityLvUp(m_WeaponDTO);
            if (state == 2)
            {
                // State 2 closes the window without changing anything.
                TouchClose();
                return;
            }

            // The cost is read before WeaponQualityLvUp because GetCurItemCost looks up the
            // weapon's quality when it is called; read after the raise, it could give the next
            // step's price.
            double[] cost = GetCurItemCost();
            if (state == 3)
            {
                // Only the first item the player is short of opens a description; if none is
                // short, the press does nothing.
                for (int i = 0; i + 1 < cost.Length; i += 2)
                {
                    int itemId = EZMath.IDDoubleToInt(cost[i]);
                    if (Global.gApp.gGameItemFactory.GetItemCount(itemId) < cost[i + 1])
                    {
                        ItemDescUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI;
                        ui.ShowDes(itemId, cost[i + 1]);
                        return;
                    }
                }
                return;
            }

            // A false result returns before any item is paid.
            if (!m_WeaponMgr.WeaponQualityLvUp(m_WeaponDTO.Id))
            {
                return;
            }

            for (int i = 0; i + 1 < cost.Length; i += 2)
            {
                // Each pair is paid as one reduction tagged Weapon_Quality_Lvl_Up.
                DYItemDTO itemDto = DYItemDTO.GetItemDto(EZMath.IDDoubleToInt(cost[i]), cost[i + 1], DYBehaviorTypeConstVal.Weapon_Quality_Lvl_Up);
                Global.gApp.gGameItemFactory.ReduceItem(itemDto);
            }

            // The record is held in a local before TouchClose, and the result window opens after
            // this one closes. If OpenUI returns something other than a WeaponRankUpResultUI, the
            // as-cast gives null and FreshUi is skipped.
            DYWeaponItemDTO weaponDTO = m_WeaponDTO;
            TouchClose();
            var resultUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.WeaponRankUpResultUI) as WeaponRankUpResultUI;
            resultUI?.FreshUi(weaponDTO);
        }
    }
}
