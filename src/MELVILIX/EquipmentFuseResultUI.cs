/*
 * Shows the result of a single equipment fuse. OnShow reads one EquipInfo from the args, and
 * UpdateView fills in the name, icon, rank effect, old and new base attack and any skill for the
 * new rank, then starts an Animator state picked by rank. mEquipIcon and mAnim are only set in
 * OnInit, so OnInit must run before OnShow.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class EquipmentFuseResultUI : DYBaseUI
    {
        private ItemIconNode mEquipIcon;
        private Animator mAnim;

        /// <summary>
        /// State names played on this object's Animator. Each must match a state in its controller,
        /// or Play has nothing to start.
        /// </summary>
        private const string mAnimNameDefault = "EquipmentFuseResultUI";
        private const string mAnimNamePurpleToOrange = "EquipmentFuseResultUI_1";
        private const string mAnimNameOrangeToRed = "EquipmentFuseResultUI_2";
        [SerializeField] private RectTransform_Image_Container m_bg;
        [SerializeField] private RectTransform_Container m_AtkNode;
        [SerializeField] private RectTransform_Text_Container m_txt_AtkOld;
        [SerializeField] private RectTransform_Text_Container m_txt_AtkNew;
        [SerializeField] private RectTransform_Container m_SkillNode;
        [SerializeField] private RectTransform_Container m_skillBg;
        [SerializeField] private RectTransform_Image_Container m_img_quaIcon;
        [SerializeField] private RectTransform_Text_Container m_propertyup;
        [SerializeField] private RectTransform_Container m_equipqua;
        [SerializeField] private RectTransform_Image_Container m_equipitemNode;
        [SerializeField] private RectTransform_Text_Container m_equipname;

        public RectTransform_Image_Container bg { get { return m_bg; } }
        public RectTransform_Container AtkNode { get { return m_AtkNode; } }
        public RectTransform_Text_Container txt_AtkOld { get { return m_txt_AtkOld; } }
        public RectTransform_Text_Container txt_AtkNew { get { return m_txt_AtkNew; } }
        public RectTransform_Container SkillNode { get { return m_SkillNode; } }
        public RectTransform_Container skillBg { get { return m_skillBg; } }
        public RectTransform_Image_Container img_quaIcon { get { return m_img_quaIcon; } }
        public RectTransform_Text_Container propertyup { get { return m_propertyup; } }
        public RectTransform_Container equipqua { get { return m_equipqua; } }
        public RectTransform_Image_Container equipitemNode { get { return m_equipitemNode; } }
        public RectTransform_Text_Container equipname { get { return m_equipname; } }

        protected override void OnInit()
        {
            // The icon node is created under the equipment item node, which is also where the rank
            // effect plays.
            mEquipIcon = DYUIResCfg.GetItemIconNode(m_equipitemNode.rectTransform);
            mAnim = transform.GetComponent<Animator>();
        }

        public override void OnShow(IEventArgs args)
        {
            EquipInfo equipInfo;
            if (args.GetValue(out equipInfo))
            {
                // If the args carry no EquipInfo, the view keeps whatever it showed before.
                UpdateView(equipInfo);
            }
        }

        private void UpdateView(EquipInfo equipInfo)
        {
            m_equipname.SetText(equipInfo.GetNameFormat());
            m_equipname.SetTextColor(equipInfo.GetNameColor());

            ViewHelper.UpdateEquipIcon(mEquipIcon, equipInfo);
            PlayEffect("PrefabsN/Effect/UI/UI_zhuangbeihecheng{0}", m_equipitemNode.rectTransform, equipInfo.GetBaseRank());

            // The pre-fuse copy supplies only the old attack figure, and the new figure comes from
            // the fused equipment.
            EquipInfo equipBefore = equipInfo.GetBeforeRankUp();
            m_txt_AtkOld.SetText(equipBefore.GetBaseAtkInt());
            m_txt_AtkNew.SetText(equipInfo.GetBaseAtkInt());
            // The skill node is shown only when IsRanBase is true and a skill exists for the
            // current rank. Every other case hides it explicitly so a skill from an earlier show
            // does not stay on screen.
            if (equipInfo.IsRanBase())
            {
                EquipSkillInfo _skill = equipInfo.GetSkillInfo(equipInfo.GetRank());
                if (_skill != null)
                {
                    m_SkillNode.SetActive(true);
                    m_img_quaIcon.SetSprite(LoadSprite(_skill.GetQualityIcon()));
                    m_propertyup.SetText(_skill.GetSkillDesc());
                }
                else
                {
                    m_SkillNode.SetActive(false);
                }
            }
            else
            {
                m_SkillNode.SetActive(false);
            }
            PlayAnim(equipInfo);
        }

        /// <summary>
        /// Chooses the animation from the rank after the fuse: Orange plays the "_1" state, Red
        /// plays "_2", and any other rank plays the default.
        /// </summary>
        private void PlayAnim(EquipInfo equipNow)
        {
            if (equipNow.GetRank() == RankId.Orange)
            {
                mAnim.Play(mAnimNamePurpleToOrange);
            }
            else if (equipNow.GetRank() == RankId.Red)
            {
                mAnim.Play(mAnimNameOrangeToRed);
            }
            else
            {
                mAnim.Play(mAnimNameDefault);
            }
        }

        /// <summary>
        /// Left empty because this view hands out no pooled instances.
        /// </summary>
        protected override void OnReleaseList()
        {
        }
    }
}
