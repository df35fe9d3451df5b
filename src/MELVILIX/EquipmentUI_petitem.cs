/*
 * Displays one robot in a robot list. OnInit creates the icon node under icon_root, finds the
 * Animator on the in-battle label and subscribes to RobotEquip messages; OnRelease removes that
 * subscription. OnShow binds a RobotInfo, disables the animator and sets the lock, in-battle, new,
 * upgrade, fuse and shred-progress indicators. When a RobotEquip message names the same robot id,
 * the animator is enabled again, so only the robot that was just equipped animates. A click fuses
 * the robot when it can be fused and otherwise opens its detail view.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class EquipmentUI_petitem : DYBaseResUI
    {
        #region ui properties

        /// <summary>
        /// The serialized fields are assigned on the prefab, and each read-only property returns
        /// one of them unchanged.
        /// </summary>
        [SerializeField] private RectTransform_Image_Container m_icon_root;

        public RectTransform_Image_Container icon_root
        {
            get { return m_icon_root; }
        }

        [SerializeField] private RectTransform_Image_Container m_img_lock;

        public RectTransform_Image_Container img_lock
        {
            get { return m_img_lock; }
        }

        [SerializeField] private RectTransform_Image_Container m_txt_inbattle;

        public RectTransform_Image_Container txt_inbattle
        {
            get { return m_txt_inbattle; }
        }

        [SerializeField] private RectTransform_Container m_img_red;

        public RectTransform_Container img_red
        {
            get { return m_img_red; }
        }

        [SerializeField] private RectTransform_Image_Container m_new_node;

        public RectTransform_Image_Container new_node
        {
            get { return m_new_node; }
        }

        [SerializeField] private RectTransform_Container m_img_composite;

        public RectTransform_Container img_composite
        {
            get { return m_img_composite; }
        }

        [SerializeField] private RectTransform_Container m_img_shred;

        public RectTransform_Container img_shred
        {
            get { return m_img_shred; }
        }

        [SerializeField] private RectTransform_Image_Container m_shredpro;

        public RectTransform_Image_Container shredpro
        {
            get { return m_shredpro; }
        }

        [SerializeField] private RectTransform_Image_Container m_shredproBar;

        public RectTransform_Image_Container shredproBar
        {
            get { return m_shredproBar; }
        }

        [SerializeField] private RectTransform_Text_Container m_shrednum;

        public RectTransform_Text_Container shrednum
        {
            get { return m_shrednum; }
        }

        [SerializeField] private RectTransform_Image_Container m_shredIcon;

        public RectTransform_Image_Container shredIcon
        {
            get { return m_shredIcon; }
        }

        [SerializeField] private RectTransform_Container m_img_up;

        public RectTransform_Container img_up
        {
            get { return m_img_up; }
        }

        #endregion


        private ItemIconNode mIconNode;

        /// <summary>
        /// Reads the manager from the global app on every access; it is not cached.
        /// </summary>
        private DataMgr.DYRobotMgr m_RobotMgr
        {
            get { return Global.gApp.gSystemMgr.gRobotMgr; }
        }

        /// <summary>
        /// May be missing from the label, so each use checks it first through Unity's object bool
        /// conversion.
        /// </summary>
        private Animator m_EquipAnim;
        /// <summary>
        /// Set by OnShow; IsAbleToCombat and OnClickItem dereference it, so they assume OnShow has
        /// run.
        /// </summary>
        private RobotInfo m_Robot;

        protected override void OnInit()
        {
            mIconNode = DYUIResCfg.GetItemIconNode(m_icon_root.rectTransform);
            mIconNode.SetOnClick(OnClickItem);
            m_EquipAnim = m_txt_inbattle.rectTransform.GetComponent<Animator>();
            // The handler added here must match the one removed in OnRelease, or a released cell
            // would keep receiving equip messages.
            Global.gApp.gMsgDispatcher.AddListener<RobotInfo>(MsgIds.RobotEquip, OnRobotEquipOn);
        }

        protected override void OnRelease()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<RobotInfo>(MsgIds.RobotEquip, OnRobotEquipOn);
        }

        public bool IsAbleToCombat()
        {
            return m_Robot.IsAbleToCombat();
        }

        private void ClickUnlockByDiamond()
        {
            m_RobotMgr.HandleUnlockByDiamond(m_Robot);
        }

        private void OnClickItem()
        {
            // Fusing takes priority: a fusable robot is fused by a click instead of opening its
            // detail view.
            if (m_Robot.IsAbleToFuse(0))
            {
                m_RobotMgr.HandleFuse(m_Robot);
            }
            else
            {
                (Global.gApp.gUiMgr.OpenUI(DYUICfg.RobotDetailUI) as RobotDetailUI).ShowRobot(m_Robot, true);
            }
        }

        public void OnShow(RobotInfo robotInfo, Transform modelRoot)
        {
            if (m_EquipAnim)
            {
                // A reused cell is reset here so it does not keep playing an animation started for
                // another robot; only OnRobotEquipOn turns it back on.
                m_EquipAnim.enabled = false;
            }
            m_Robot = robotInfo;
            ViewHelper.UpdateRobot(mIconNode, m_Robot);
            // A locked robot that can be fused shows the fuse marker from UpdateState instead of
            // the lock.
            m_img_lock.gameObject.SetActive(m_Robot.IsLocked() && !m_Robot.IsAbleToFuse(0));
            m_txt_inbattle.gameObject.SetActive(m_Robot.IsEquipped());
            m_img_red.SetActive(false);
            m_new_node.SetActive(m_Robot.IsNewFlag());

            UpdateState();
            UpdateShred();
            // Level text is hidden while the robot is locked.
            mIconNode.RobotIconNode.txt_level.SetActive(!m_Robot.IsLocked());
        }

        private void UpdateState()
        {
            // The upgrade marker shows if either a level-up or a rank-up is possible.
            m_img_up.SetActive(m_Robot.IsAbleToLevelUp() || m_Robot.IsAbleToRankUp());

            m_img_composite.SetActive(m_Robot.IsAbleToFuse(0));
        }

        /// <summary>
        /// There are three cases: a locked robot shows shreds against the fuse cost, an unlocked
        /// robot below max rank shows shreds against the rank-up cost, and a robot at max rank
        /// shows MAX. For example, 30 owned shreds and a cost of 50 pass the formatted strings to
        /// tip 5004 and call SetFillAmount(30, 50).
        /// </summary>
        private void UpdateShred()
        {
            if (m_Robot.IsLocked())
            {
                var shredNum = m_Robot.GetShredNum();
                var shredNumStr = UiTools.FormateMoney(shredNum);
                var _costshred = m_Robot.GetFuseShredCost();
                var costshredStr = UiTools.FormateMoney(_costshred);

                m_shrednum.SetTips(5004, shredNumStr, costshredStr);
                shredproBar.SetFillAmount(shredNum, _costshred);
            }
            else
            {
                if (m_Robot.IsRankMax())
                {
                    m_shrednum.SetText("MAX");
                    // Passing equal current and total values gives the same call shape as the
                    // shred case, but for a maxed robot.
                    shredproBar.SetFillAmount(1, 1);
                }
                else
                {
                    var shredNum = m_Robot.GetShredNum();
                    var shredNumStr = UiTools.FormateMoney(shredNum);
                    var _costshred = m_Robot.GetRankUpShredCost();
                    var costshredStr = UiTools.FormateMoney(_costshred);

                    m_shrednum.SetTips(5004, shredNumStr, costshredStr);
                    shredproBar.SetFillAmount(shredNum, _costshred);
                }
            }
        }

        private void OnRobotEquipOn(RobotInfo robotInfo)
        {
            // The match is by robot id, so every cell showing that robot reacts to the message.
            if (robotInfo.GetRobotId() == m_Robot.GetRobotId())
            {
                if (m_EquipAnim)
                {
                    m_EquipAnim.enabled = true;
                }
            }
        }

        /// <summary>
        /// Returns the icon root as the anchor for a guide.
        /// </summary>
        public RectTransform GetGuideTsf()
        {
            return m_icon_root.rectTransform;
        }
    }
}
