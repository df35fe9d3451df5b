/*
 * One selectable reward row in the item-option panel. It shows a robot chip icon, the chip's shred
 * progress and a selection count set through press-and-hold add and subtract buttons. Init stores
 * the parent panel and item id, builds the robot icon if a robot exists, and wires the buttons.
 * Every count change goes through FreshBtnState. That updates the row, makes the parent recount
 * totals and re-gray every row's add button, then refreshes the shred tips. Holding a button
 * speeds the step up to 10 per call, and releasing it resets the step to 1.
 */
using UnityEngine.UI;
using UnityEngine;
using MELVILIX;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    public class ItemOptionalUI_rewarditem : DYBaseResUI
    {
        #region 成员字段  
        #region private字段
        /// <summary>
        /// Parent panel that supplies the selection budget. FreshBtnState calls back into it, so it
        /// must be set before the first refresh.
        /// </summary>
        private ItemOptionalUI m_ItemOptionalUI;
        //物品节点
        private ItemIconNode m_ItemIconNode;
        //物品Id
        private int m_ItemId;
        //机器人Id
        private int m_PetId;
        //自增次数
        private int m_DtAdd = 1;
        /// <summary>
        /// Selected amount, kept between 0 and the budget from GetLeftMaxNum. The panel zeroes it
        /// through ClearNum after a successful exchange.
        /// </summary>
        private int m_SelectCount;
        private int m_NeedCount = 1;
        #endregion
        #region SerializeField

        [SerializeField] RectTransform_Image_Container m_bg; public RectTransform_Image_Container bg => m_bg;
        [SerializeField] RectTransform_Image_Container m_bglight; public RectTransform_Image_Container bglight => m_bglight;
        [SerializeField] RectTransform_Button_Image_Container m_rewarditem; public RectTransform_Button_Image_Container rewarditem => m_rewarditem;
        [SerializeField] RectTransform_Container m_img_shred; public RectTransform_Container img_shred => m_img_shred;
        [SerializeField] RectTransform_Image_Container m_shredIcon; public RectTransform_Image_Container shredIcon => m_shredIcon;
        [SerializeField] RectTransform_Image_Container m_shredpro; public RectTransform_Image_Container shredpro => m_shredpro;
        [SerializeField] RectTransform_Image_Container m_shredproBar; public RectTransform_Image_Container shredproBar => m_shredproBar;
        [SerializeField] RectTransform_Text_Container m_shrednum; public RectTransform_Text_Container shrednum => m_shrednum;
        [SerializeField] RectTransform_Image_Container m_up; public RectTransform_Image_Container up => m_up;
        [SerializeField] RectTransform_Container m_state; public RectTransform_Container state => m_state;
        [SerializeField] RectTransform_Image_Container m_nothave; public RectTransform_Image_Container nothave => m_nothave;
        [SerializeField] RectTransform_Image_Container m_composite; public RectTransform_Image_Container composite => m_composite;
        [SerializeField] RectTransform_Image_Container m_btn_lowerbg; public RectTransform_Image_Container btn_lowerbg => m_btn_lowerbg;
        [SerializeField] RectTransform_Image_Container m_btn_lower; public RectTransform_Image_Container btn_lower => m_btn_lower;
        [SerializeField] RectTransform_Container m_itemselect; public RectTransform_Container itemselect => m_itemselect;
        [SerializeField] RectTransform_Text_Container m_itemNum; public RectTransform_Text_Container itemNum => m_itemNum;
        [SerializeField] RectTransform_Image_Container m_btn_addbg; public RectTransform_Image_Container btn_addbg => m_btn_addbg;
        [SerializeField] RectTransform_Image_Container m_btn_add; public RectTransform_Image_Container btn_add => m_btn_add;
        #endregion
        #region public方法
        public void Init(ItemOptionalUI itemOptionalUI, int itemId)
        {
            m_ItemId = itemId;
            // The parent is stored before FreshPetChipInfo, because that method ends in
            // FreshBtnState, which calls the parent.
            m_ItemOptionalUI = itemOptionalUI;
            FreshPetChipInfo(itemId);
            // The press action changes the count. The pointer-up handler only resets the step
            // size.
            m_btn_addbg.gameObject.GetComponent<ButtonOnPressed>().PressAction = OnContinueAdd;
            m_btn_addbg.gameObject.GetComponent<ButtonOnPressed>().OnPointUp = OnAdd;
            m_btn_lowerbg.gameObject.GetComponent<ButtonOnPressed>().PressAction = OnContinueSub;
            m_btn_lowerbg.gameObject.GetComponent<ButtonOnPressed>().OnPointUp = OnSub;
        }

        public int GetItemId()
        {
            return m_ItemId;
        }

        public int GetSelectCount()
        {
            return m_SelectCount;
        }

        public void ClearNum()
        {
            m_SelectCount = 0;
            FreshBtnState();
        }
        #endregion
        #region 增减选择数量
        /// <summary>
        /// 松开增加按钮，重置自增步长
        /// </summary>
        private void OnAdd()
        {
            m_DtAdd = 1;
        }
        //连续自增
        private void OnContinueAdd()
        {
            // Example: budget 10, count 7, step 5 gives 12, which is clamped to 10; the step then
            // grows to 6.
            var maxNum = m_ItemOptionalUI.GetLeftMaxNum(this);
            if (m_SelectCount < maxNum)
            {
                m_SelectCount += m_DtAdd;
                m_SelectCount = Mathf.Min(maxNum, m_SelectCount);
                m_DtAdd++;
                // The step is capped at 10.
                m_DtAdd = Mathf.Min(m_DtAdd, 10);
                FreshBtnState();
            }
        }

        /// <summary>
        /// 松开减少按钮，重置自减步长
        /// </summary>
        private void OnSub()
        {
            // Add and subtract share a single step field, so releasing either button resets it for
            // both.
            m_DtAdd = 1;
        }
        //连续自减
        private void OnContinueSub()
        {
            if (m_SelectCount > 0)
            {
                // Example: count 3, step 4 gives -1, which is clamped to 0.
                m_SelectCount -= m_DtAdd;
                m_SelectCount = Mathf.Max(0, m_SelectCount);
                m_DtAdd++; 
                m_DtAdd = Mathf.Min(m_DtAdd, 10);
                FreshBtnState();
            }
        }
        #endregion
        #region private方法
        private void FreshPetChipInfo(int itemId)
        {
            // Looks up the robot for this chip. The icon is built only when the robot exists, but
            // the button state is refreshed either way.
            m_PetId = Global.gApp.gSystemMgr.gBagItemMgr.GetRobotIdByChipId(itemId);
            var info = Global.gApp.gSystemMgr.gRobotMgr.GetRobot(m_PetId);
            if (info != null)
            {
                m_ItemIconNode = DYUIResCfg.GetItemIconNode(m_rewarditem.gameObject.transform);
                m_ItemIconNode.gameObject.SetActive(true);
                ViewHelper.UpdateRobot(m_ItemIconNode, info);            
            }
            FreshBtnState();
        }
        private void FreshChipTips()
        {
            m_nothave.gameObject.SetActive(false);
            m_composite.gameObject.SetActive(false);
            var info = Global.gApp.gSystemMgr.gRobotMgr.GetRobot(m_PetId);
            // Denominator for the shred progress; it starts at 1.
            var maxValue = 1;
            // The cases are checked in order. First, fusible with the current selection: show the
            // fuse hint with the fuse cost. Next, locked: show the not-owned hint with the fuse
            // cost. Otherwise the rank-up cost is used and the level text is shown.
            if(info.IsAbleToFuse(m_SelectCount) == true)
            {
                m_composite.gameObject.SetActive(true);
                maxValue = info.GetFuseShredCost();
                m_ItemIconNode.RobotIconNode.txt_level.gameObject.SetActive(false);
            }
            else if(info.IsLocked() == true)
            {
                m_nothave.gameObject.SetActive(true);
                maxValue = info.GetFuseShredCost();
                m_ItemIconNode.RobotIconNode.txt_level.gameObject.SetActive(false);
            }
            else
            {
                maxValue = info.GetRankUpShredCost();
                m_ItemIconNode.RobotIconNode.txt_level.gameObject.SetActive(true);
            }
            m_up.gameObject.SetActive(info.IsAbleToRankUp(m_SelectCount));
            // Example: 12 shreds against a cost of 30 shows "12/30" and fills the bar to 0.4.
            m_shrednum.text.text = info.GetShredNum().ToString() + "/" + maxValue.ToString();
            m_shredproBar.image.fillAmount =  info.GetShredNum() * 1.0f / maxValue;
            var itemItem = Global.gApp.gGameData.ItemDataN.Get(m_ItemId);
            // The shred icon uses the item's image_grow sprite.
            m_shredIcon.image.sprite = LoadSprite(itemItem.image_grow, false);
        }
        private void FreshBtnState()
        {
            //选中状态
            if (m_SelectCount > 0)
            {
                m_bglight.gameObject.SetActive(true);
                m_btn_lowerbg.image.SetGray(false);
                m_btn_lower.image.SetGray(false);
            }
            else
            {
                m_btn_lowerbg.image.SetGray(true);
                m_btn_lower.image.SetGray(true);
                m_bglight.gameObject.SetActive(false);
            }
            //数字
            m_itemNum.text.text = m_SelectCount.ToString();
            // The parent recounts the total across all rows and calls FreshAddImage on each of
            // them, so every row's add button is updated after this change.
            m_ItemOptionalUI.FreshSelectNum();
            FreshChipTips();
        }
        public void FreshAddImage()
        {
            // The add buttons are grayed when the panel's total selection has reached its cap.
            if(m_ItemOptionalUI.MaxSelectNum() == true)
            {
                m_btn_addbg.image.SetGray(true);
                m_btn_add.image.SetGray(true);
            }
            else
            {
                m_btn_addbg.image.SetGray(false);
                m_btn_add.image.SetGray(false);
            }
        }
        #endregion
        #endregion
    }
}
