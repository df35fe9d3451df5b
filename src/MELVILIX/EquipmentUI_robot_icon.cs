/*
 * Represents one robot slot in a slot bar. Init stores the slot index, the unlock system id and
 * the root, attaches the slot under the root, wires the button and creates the icon node once.
 * OnShow looks up the robot and slot state for the index and sets the lock, icon, red dot and a
 * background chosen by combat type. The same handler listens to both RobotEquip and RobotUnEquip
 * and plays an effect under the root when the message's robot matches this slot's robot.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class EquipmentUI_robot_icon : DYBaseResUI
    {
        private ItemIconNode mIconNode;

        private DataMgr.DYRobotMgr mMgr
        {
            get { return Global.gApp.gSystemMgr.gRobotMgr;}
        }
        private int mIndex;
        private int mUnlockSystemId;
        private RobotInfo m_Robot;
        private GameObject m_Effect;
        /// <summary>
        /// The root passed to Init, later used as the parent of the equip effect.
        /// </summary>
        private Transform m_Root;

        protected override void OnInit()
        {
            Global.gApp.gMsgDispatcher.AddListener<RobotInfo>(MsgIds.RobotEquip,OnRobotEquipOff);
            Global.gApp.gMsgDispatcher.AddListener<RobotInfo>(MsgIds.RobotUnEquip,OnRobotEquipOff);
        }

        protected override void OnRelease()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<RobotInfo>(MsgIds.RobotEquip,OnRobotEquipOff);
            Global.gApp.gMsgDispatcher.RemoveListener<RobotInfo>(MsgIds.RobotUnEquip,OnRobotEquipOff);
            // The effect is only deactivated here, not destroyed.
            if (m_Effect)
            {
                m_Effect.SetActive(false);
            }
        }

        public void Init(int index,int unlockSystemId,Transform root)
        {
            m_Root = root;

            mIndex = index;
            mUnlockSystemId = unlockSystemId;
            
            // Passing false keeps the slot's local position, rotation and scale instead of its
            // world placement.
            transform.SetParent(root,false);
            gameObject.SetActive(true);
            
            m_robot_icon1.button.AddOnClick(OnClickRobot);
            // The icon node is created only on the first Init; later calls reuse it.
            if (!mIconNode)
            {
                mIconNode = DYUIResCfg.GetItemIconNode(root);
                mIconNode.transform.localScale = Vector3.one * 1.6f;
                mIconNode.ItemNum.gameObject.SetActive(false);
                // The node is created under the root and then moved under this slot; passing false
                // lets it keep its 1.6 local scale.
                mIconNode.transform.SetParent(transform,false);
            }
        }

        public void OnShow(int cambatType)
        {
            m_txt_lock4.text.text = DYUnlockSystemUtils.UnlockSystemTips(mUnlockSystemId);
            // Returns null for an empty slot, which hides the icon and makes clicks do nothing.
            m_Robot = mMgr.GetRobotBySlotIndex(mIndex);

            var state = mMgr.GetSlotsState(mIndex);
            m_img_lock.gameObject.SetActive(state == RobotSlotState.Locked);
            var has = m_Robot != null;

            if (has)
            {
                mIconNode.gameObject.SetActive(true);
                ViewHelper.UpdateRobot(mIconNode, m_Robot);
            }
            else
            {
                mIconNode.gameObject.SetActive(false);
            }
            
            // The red dot shows only when the slot is in the Normal state and holds no robot.
            m_img_red.gameObject.SetActive(state==RobotSlotState.Normal && !has);
            // A combat type of 1 selects "rb_atkbg" and any other value selects "rb_aidbg"; the
            // name is appended to the pet icon folder path.
            var n = cambatType == 1 ? "rb_atkbg" : "rb_aidbg";
            m_robot_icon1.SetSprite(LoadSprite("UI/Icon/Pet/"+n));
            
        }
        /// <summary>
        /// Serves both equip and unequip messages; the effect is created under m_Root on the first
        /// match and reused after that.
        /// </summary>
        private void OnRobotEquipOff(RobotInfo robotInfo)
        {
            if (m_Robot!=null && robotInfo.GetRobotId()== m_Robot.GetRobotId())
            {
                if (m_Effect == null)
                {
                    m_Effect = UiTools.GetEffect("PrefabsN/Effect/UI/texiao_equip_chuandai", m_Root);
                    m_Effect.transform.SetAsFirstSibling();
                }
                UiTools.PlayEffect(m_Effect);
                
            }
        }
        private void OnClickRobot()
        {
            if (m_Robot != null)
            {
                (Global.gApp.gUiMgr.OpenUI(DYUICfg.RobotDetailUI) as RobotDetailUI).ShowRobot(m_Robot, true);
            }
        }

        #region ui properties

        [SerializeField]
        private RectTransform_Button_Image_Container m_robot_icon1;
        public RectTransform_Button_Image_Container robot_icon1
        {get{ return m_robot_icon1; }}

        [SerializeField]
        private RectTransform_Image_Container m_img_lock;
        public RectTransform_Image_Container img_lock
        {get{ return m_img_lock; }}

        [SerializeField]
        private RectTransform_Text_Container m_txt_lock4;
        public RectTransform_Text_Container txt_lock4
        {get{ return m_txt_lock4; }}

        [SerializeField]
        private RectTransform_Container m_img_red;
        public RectTransform_Container img_red
        {get{ return m_img_red; }}



        #endregion
    }
}
