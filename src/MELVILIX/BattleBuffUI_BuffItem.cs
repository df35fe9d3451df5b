/*
 * Shows one selectable buff entry in the battle buff list. Init fills the localized name and the
 * icon sprite, then chooses which level badge and frame decorations are visible from the entry's
 * group type and level. Clicking the background reports this item to the owning BattleBuffUI
 * through SetSelectItems, and the owner calls SetSelect to show or hide the chosen highlight. The
 * remaining public properties only expose the serialized child containers.
 */
using UnityEngine;

namespace MELVILIX
{
    public class BattleBuffUI_BuffItem : DYBaseResUI
    {
        /// <summary>
        /// Owner that receives click reports; set by Init, so a click before Init has no owner to
        /// report to.
        /// </summary>
        private BattleBuffUI m_BattleBuffUI;
        [SerializeField]
        private RectTransform_Button_Image_Container m_Bg;
        [SerializeField]
        private RectTransform_Image_Container m_Bg_up;
        [SerializeField]
        private RectTransform_Image_Container m_Bg_3;
        [SerializeField]
        private RectTransform_Container m_level4;
        [SerializeField]
        private RectTransform_Image_Container m_choose1;
        [SerializeField]
        private RectTransform_Image_Container m_SlotMachine;
        [SerializeField]
        private RectTransform_Image_Container m_SkillIcon;
        [SerializeField]
        private RectTransform_Container m_level1;
        [SerializeField]
        private RectTransform_Container m_level2;
        [SerializeField]
        private RectTransform_Container m_level3;
        [SerializeField]
        private RectTransform_Text_Container m_BuffName;
        [SerializeField]
        private RectTransform_Container m_externNode;
        [SerializeField]
        private RectTransform_Container m_bossTome;
        [SerializeField]
        private RectTransform_Container m_Logo;

        /// <summary>
        /// Entry data kept after Init so the owner can read which entry this item stands for.
        /// </summary>
        public DYCiTiaoItemData CiTiaoItemData { get; set; }

        /// <summary>
        /// Can run again on a reused item: every badge, frame and highlight is first hidden, and
        /// only the branch below turns some back on, so nothing from a previous entry stays
        /// visible.
        /// </summary>
        public void Init(BattleBuffUI battleBuffUI,DYCiTiaoItemData ciTiaoItemData)
        {
            m_BattleBuffUI = battleBuffUI;
            CiTiaoItemData = ciTiaoItemData;
            // The name comes from the localized text for the entry's tips key, not from a name
            // field.
            m_BuffName.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(ciTiaoItemData.CitiaoItem.citiaoTips);
            m_choose1.gameObject.SetActive(false);
            m_SkillIcon.image.sprite = LoadSprite(ciTiaoItemData.CitiaoItem.citiaoIcon);
            // Removing before adding keeps a single OnSelect subscription when Init runs more than
            // once on the same item, so one click is not reported twice.
            m_Bg.button.onClick.RemoveListener(OnSelect);
            m_Bg.button.onClick.AddListener(OnSelect);
            m_level1.gameObject.SetActive(false);
            m_level2.gameObject.SetActive(false);
            m_level3.gameObject.SetActive(false);
            m_level4.gameObject.SetActive(false);
            m_bossTome.gameObject.SetActive(false);
            m_externNode.gameObject.SetActive(false);
            m_Bg_3.gameObject.SetActive(false);
            // Logo visibility depends only on the entry data and is set apart from the level
            // branch below.
            m_Logo.gameObject.SetActive(CiTiaoItemData.HasLogo());
            var type = ciTiaoItemData.CiTiaoBaseGroup.GetCitiaoGroupType();
            // Normal and extern groups show a level badge: Lv1 shows level1, Lv2 or Lv3 share
            // level2, the end level shows level3 plus the Bg_3 frame, and the extern level shows
            // level4 plus externNode. A level matching none of these leaves all badges hidden.
            if (type == DYCiTiaoBaseGroup.NormalType || type == DYCiTiaoBaseGroup.ExternType)
            {
                if (ciTiaoItemData.CiTiaoLv == DYCiTiaoBaseGroup.Lv1ID)
                {
                    m_level1.gameObject.SetActive(true);
                }
                else if (ciTiaoItemData.CiTiaoLv == DYCiTiaoBaseGroup.Lv2ID ||  ciTiaoItemData.CiTiaoLv == DYCiTiaoBaseGroup.Lv3ID)
                {
                    m_level2.gameObject.SetActive(true);
                }
                else if (ciTiaoItemData.CiTiaoLv == DYCiTiaoBaseGroup.LvEndID)
                {
                    m_level3.gameObject.SetActive(true);
                    m_Bg_3.gameObject.SetActive(true);
                }
                else if (ciTiaoItemData.CiTiaoLv == DYCiTiaoBaseGroup.LvExtern)
                {
                    m_level4.gameObject.SetActive(true);
                    m_externNode.gameObject.SetActive(true);
                }
            }
            else
            {
                // Any other group type shows level4 with the bossTome marker, whatever the level.
                m_level4.gameObject.SetActive(true);
                m_bossTome.gameObject.SetActive(true);
            }
            // The up background depends only on whether the entry's id passes IsBattleUpCiTiao,
            // independent of group and level.
            var testRet = DYDataReplaceUtils.IsBattleUpCiTiao(ciTiaoItemData.CitiaoItem.id);
            m_Bg_up.gameObject.SetActive(testRet);
        }

        private void OnSelect()
        {
            // The item only forwards itself; which items end up selected is decided by the owner.
            m_BattleBuffUI.SetSelectItems(this);
        }

        /// <summary>
        /// Only toggles the highlight; Init hides it, so a freshly initialized item starts
        /// unselected.
        /// </summary>
        public void SetSelect(bool select)
        {
            m_choose1.gameObject.SetActive(select);
        }

        public void ShowCiTiaoInfo(int citiaoLv)
        {
            
        }

        /// <summary>
        /// Read-only accessors that hand out the same serialized container instances Init toggles,
        /// so changes made through them show on this item.
        /// </summary>
        public RectTransform_Button_Image_Container Bg
        {
            get { return m_Bg; }
        }

        public RectTransform_Image_Container Bg_up
        {
            get { return m_Bg_up; }
        }

        public RectTransform_Image_Container Bg_3
        {
            get { return m_Bg_3; }
        }

        public RectTransform_Container level4
        {
            get { return m_level4; }
        }

        public RectTransform_Image_Container choose1
        {
            get { return m_choose1; }
        }

        public RectTransform_Image_Container SlotMachine
        {
            get { return m_SlotMachine; }
        }

        public RectTransform_Image_Container SkillIcon
        {
            get { return m_SkillIcon; }
        }

        public RectTransform_Container level1
        {
            get { return m_level1; }
        }

        public RectTransform_Container level2
        {
            get { return m_level2; }
        }

        public RectTransform_Container level3
        {
            get { return m_level3; }
        }

        public RectTransform_Text_Container BuffName
        {
            get { return m_BuffName; }
        }

        public RectTransform_Container externNode
        {
            get { return m_externNode; }
        }

        public RectTransform_Container bossTome
        {
            get { return m_bossTome; }
        }

        public RectTransform_Container Logo
        {
            get { return m_Logo; }
        }
    }
}
