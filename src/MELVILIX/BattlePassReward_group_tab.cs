/*
 * A tab button for one battle-pass group. It shows the group's tapicon, and a tap asks the parent
 * panel to select the group. The parent then calls UpdateGroupSelect and UpdateGroupRed to update
 * the highlight and the red dot.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    public class BattlePassReward_group_tab : DYBaseResUI
    {
        private BattlePassReward m_PassRewardUi;
        private int m_GroupId;
        private DYBattlePassMgr m_BattlePassMgr;
        public bool IsShow = false;
        [SerializeField] private RectTransform_Button_Image_Container btn_tab;
        [SerializeField] private RectTransform_Button_Image_Container btn_tabselect;
        [SerializeField] private RectTransform_Image_Container icon_tab;
        [SerializeField] private RectTransform_Image_Container red;

        public void OnInit(BattlePassReward passRewardUi, int groupId)
        {
            m_BattlePassMgr = Global.gApp.gSystemMgr.gBattlePassMgr;
            m_PassRewardUi = passRewardUi;
            m_GroupId = groupId;
            var c = Global.gApp.gGameData.BattlePassGroup.Get(m_GroupId);
            icon_tab.SetSprite(passRewardUi.LoadSprite(c.tapicon));
            // Listeners are cleared before SetOnClick, so a repeated OnInit keeps a single
            // handler.
            btn_tab.button.onClick.RemoveAllListeners();
            btn_tab.SetOnClick(OnBtnTab);
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            // The red dot is set once at init. Later changes need UpdateGroupRed to be called
            // again.
            UpdateGroupRed();
        }

        private void OnBtnTab()
        {
            m_PassRewardUi.UpdateSelectId(m_GroupId);
        }

        public void UpdateGroupRed()
        {
            //update red
            red.SetActive(m_BattlePassMgr.CheckPassGroupRed(m_GroupId));
        }

        public void UpdateGroupSelect(int curSelect)
        {
            // The highlight shows only when this tab's group id equals the selected id.
            btn_tabselect.SetActive(m_GroupId == curSelect);
        }
    }
}
