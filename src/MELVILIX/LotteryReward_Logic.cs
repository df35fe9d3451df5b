/*
 * Binds one reward slot of the lottery ring to its config item. It shows the slot's amount and
 * received mark, opens a detail window for the reward when tapped, and exposes two outlines that
 * LotteryEventUI switches on and off as its highlight moves. Init has to run first, because every
 * other member uses the child objects and item data it looks up.
 */
using MELVILIX;
using UnityEngine;
using UnityEngine.UI;
namespace MELVILIX
{
    public class LotteryReward_Logic : DYBaseUI
    {
        /// <summary>
        /// 配置信息
        /// </summary>
        public DYLottery_contentItem Lottery_ContentItem { get; private set; }
        /// <summary>
        /// 道具信息
        /// </summary>
        DYItemItem m_ItemItem;
        /// <summary>
        /// 领取状态
        /// </summary>
        private GameObject m_Received;
        /// <summary>
        /// 中奖蒙版
        /// </summary>
        private GameObject m_outline;
        /// <summary>
        /// 抽奖蒙版
        /// </summary>
        private GameObject m_outline2;
        /// <summary>
        /// 数量文本
        /// </summary>
        private Transform m_NumTxt;

        /// <summary>
        /// Every child except the amount text must exist under this slot; a missing one makes the
        /// chained gameObject access throw. The amount text is optional and is checked for null.
        /// </summary>
        public void Init(DYLottery_contentItem lottery_ContentItem)
        {
            Lottery_ContentItem = lottery_ContentItem;
            m_Received = transform.Find("received").gameObject;
            m_outline = transform.Find("outline").gameObject;
            m_outline2 = transform.Find("outline2").gameObject;
            m_NumTxt = transform.Find("img_reward/txt_rewardNum");
            // AddListener adds a new handler on each call, so calling Init twice on the same slot
            // opens the detail window twice per tap.
            GetComponent<Button>().onClick.AddListener(ShowReward);
            // The first reward entry is the item id, and the second is the amount used for the
            // text and the description window.
            m_ItemItem = Global.gApp.gGameData.ItemDataN.Get(Lottery_ContentItem.reward[0]);
            if (m_NumTxt != null)
            {
                m_NumTxt.GetComponent<Text>().text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1067), DataMgr.DYDropMgr.DropGoldCountString(Lottery_ContentItem.reward[0],Lottery_ContentItem.reward[1]));
            }
            RefreshUI();
        }
        public void RefreshUI()
        {
            // The received mark follows the manager's record for this config id. LotteryEventUI
            // calls this after each draw.
            m_Received.gameObject.SetActive(HasDraw());
        }
        public bool HasDraw()
        {
            return Global.gApp.gSystemMgr.gLotteryDataMgr.HasDraw(Lottery_ContentItem.id);
        }
        /// <summary>
        /// 点击打开奖励界面
        /// </summary>
        private void ShowReward()
        {
            // Weapons open the weapon info window and equipment opens the equipment detail window.
            // Every other item type opens the generic description window with the configured
            // amount.
            if (m_ItemItem.showtype == DYItemTypeConstVal.Weapon)
            {
                DYWeaponCfgItem weaponitem = Global.gApp.gGameData.WeaponData.Get(m_ItemItem.id);
                var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.InfoWeaponUI) as InfoWeaponUI;
                ui.ShowWeaponInfo(weaponitem);
                ui.CloseActionNode();
                return;
            }
            if (m_ItemItem.showtype == DYItemTypeConstVal.Equipment)
            {
                EquipInfo info = Global.gApp.gSystemMgr.gEquipMgr.GetTempByItemId(m_ItemItem.id);
                Global.gApp.gUiMgr.OpenUI<EquipInfo, bool>(DYUICfg.EquipmentDetailUI, info, false);
                return;
            }
            ItemDescUI iui = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI;
            iui.ShowDes(this.m_ItemItem.id, Lottery_ContentItem.reward[1]);
        }
        /// <summary>
        /// 点亮蒙版
        /// </summary>
        /// <param name="isShow">true =  亮 false =  灭</param>
        /// <param name="Outline2Show">true =  选择框 false =  缓冲 | 中奖框 </param>
        public void ShowLight(bool isShow, bool Outline2Show)
        {
            // Only one outline changes per call; the other keeps its current state.
            if (!Outline2Show)
            {
                m_outline.gameObject.SetActive(isShow);
            }
            else
            {
                m_outline2.gameObject.SetActive(isShow);
            }
        }
        /// <summary>
        /// 熄灭所有蒙版
        /// </summary>
        public void HideAllLight()
        {
            m_outline2.gameObject.SetActive(false);
            m_outline.gameObject.SetActive(false);
        }
    }
}
