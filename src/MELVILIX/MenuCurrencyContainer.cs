/*
 * Shows the count of one item as text and keeps it current by listening for item-change and
 * energy-change messages between MenuInit and MenuDestroy. Each refresh reads the count again from
 * the item factory rather than using the values carried by the message. For currency type 1 the
 * text also shows the physical power limit, and Update polls the power manager every frame to show
 * or hide a countdown. While the lock flag is set, every refresh path stops inside UpdateValue, so
 * the number on screen stays frozen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// 菜单货币容器，用于显示和管理各种游戏内货币资源
    /// 继承自DYBaseResUI，提供货币数值更新、锁定和消息监听功能
    /// </summary>
    public class MenuCurrencyContainer : DYBaseResUI
    {
        /// <summary>
        /// 显示货币数值的Text组件
        /// </summary>
        private Text m_Value;

        /// <summary>
        /// 控制货币数值是否锁定的标志
        /// 当为true时，OnItemChanged事件将被拦截
        /// </summary>
        private bool m_IsLock;

        /// <summary>
        /// 该货币容器对应的物品ID
        /// </summary>
        private int m_ItemId;

        /// <summary>
        /// 体力倒计时文本
        /// </summary>
        private Text m_EnergyCD;

        /// <summary>
        /// 体力倒计时背景
        /// </summary>
        private GameObject m_img_cdBg;

        /// <summary>
        /// 数值文本子对象名
        /// </summary>
        private static string Value = "value";

        /// <summary>
        /// 货币枚举类型，标识当前容器显示哪种货币
        /// </summary>
        public int CurrencyEnum { get; private set; }

        /// <summary>
        /// 菜单初始化方法
        /// </summary>
        /// <param name="currencyEnum">货币类型枚举</param>
        /// <param name="itemId">对应的物品ID</param>
        public void MenuInit(int currencyEnum, int itemId)
        {
            m_ItemId = itemId;
            m_IsLock = false;
            CurrencyEnum = currencyEnum;
            // MenuInit must run before UpdateValue, Show or Update, because those use the
            // components found here without checking them.
            m_Value = transform.Find(Value).GetComponent<Text>();

            // Only type 1 looks up the countdown children. For other types m_EnergyCD and
            // m_img_cdBg stay null, and Update uses the same check before touching them.
            if (CurrencyEnum == 1)
            {
                m_EnergyCD = transform.Find("img_cdBg/energyCD").GetComponent<Text>();
                m_img_cdBg = transform.Find("img_cdBg").gameObject;
            }
            // MenuDestroy removes these same two handlers with the same type arguments, so the two
            // calls belong together.
            Global.gApp.gMsgDispatcher.AddListener<int, double, double>(MsgIds.ItemChanged, OnItemChanged);
            Global.gApp.gMsgDispatcher.AddListener<int, double>(MsgIds.EnergyChanged, OnEnergyChanged);
        }

        /// <summary>
        /// 菜单销毁方法，清理消息监听
        /// </summary>
        public void MenuDestroy()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<int, double, double>(MsgIds.ItemChanged, OnItemChanged);
            Global.gApp.gMsgDispatcher.RemoveListener<int, double>(MsgIds.EnergyChanged, OnEnergyChanged);
        }

        /// <summary>
        /// 更新货币数值显示
        /// </summary>
        /// <param name="value">要显示的货币数值</param>
        public void UpdateValue(double value)
        {
            // Show, FreshItem and both message handlers all end up here. Unlocking through
            // LockValById does not redraw by itself; the next refresh call does.
            if (m_IsLock)
                return;

            if (CurrencyEnum == 1)
            {
                // This produces the formatted count, a slash, and then the current power limit,
                // which is read again on every refresh.
                m_Value.text = UiTools.FormateMoney(value) + "/" + Global.gApp.gSystemMgr.gPhysicalPowerMgr.PhysicalPowerLimit.ToString();
            }
            else
            {
                m_Value.text = UiTools.FormateMoney(value);
            }

        }

        /// <summary>
        /// 显示货币容器并更新当前货币值
        /// </summary>
        public void Show()
        {
            // The count is read before the object is activated, so it appears with a current value
            // unless the container is locked.
            UpdateValue(Global.gApp.gGameItemFactory.GetItemCount(m_ItemId));
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 隐藏货币容器
        /// </summary>
        public void Hide()
        {
            transform.gameObject.SetActive(false);
        }


        /// <summary>
        /// 锁定或解锁指定物品ID的货币显示
        /// </summary>
        /// <param name="itemId">需要锁定/解锁的物品ID</param>
        /// <param name="state">锁定状态，true为锁定，false为解锁</param>
        public void LockValById(int itemId, bool state)
        {
            // Calls for other ids are ignored, so a caller can send the same lock request to every
            // container.
            if (itemId != m_ItemId) return;
            m_IsLock = state;
        }

        /// <summary>
        /// 刷新显示的物品数量
        /// 当显示的物品ID与指定物品ID匹配时，更新显示的数量
        /// </summary>
        /// <param name="itemId">物品ID</param>
        /// <param name="dtCount">差异数量，默认为0，用于在显示服务器数据前的过渡显示</param>}
        public void FreshItem(int itemId, double dtCount = 0)
        {
            if (itemId != m_ItemId) return;
            // This shows the current count minus dtCount. For example, a count of 500 with dtCount
            // 100 displays 400, and the default of 0 shows the plain count.
            UpdateValue(Global.gApp.gGameItemFactory.GetItemCount(itemId) - dtCount);
        }

        /// <summary>
        /// 物品数量改变消息回调
        /// </summary>
        /// <param name="itemId">改变的物品ID</param>
        /// <param name="oriVal">改变前的数量</param>
        /// <param name="curValue">改变后的数量</param>
        public void OnItemChanged(int itemId, double oriVal, double curValue)
        {
            if (itemId != m_ItemId) return;
            // oriVal and curValue are ignored; the count is read again from the factory.
            UpdateValue(Global.gApp.gGameItemFactory.GetItemCount(m_ItemId));
        }

        /// <summary>
        /// 体力数量改变消息回调
        /// </summary>
        /// <param name="itemId">改变的物品ID</param>
        /// <param name="curValue">改变后的数量</param>
        public void OnEnergyChanged(int itemId, double curValue)
        {
            if (itemId != m_ItemId) return;
            // curValue is ignored here too, and the count comes from the item factory.
            UpdateValue(Global.gApp.gGameItemFactory.GetItemCount(m_ItemId));
        }

        /// <summary>
        /// 更新
        /// </summary>
        private void Update()
        {
            // This runs every frame. The countdown string is written only while the manager says
            // it should be shown.
            if (CurrencyEnum == 1)
            {
                if (Global.gApp.gSystemMgr.gPhysicalPowerMgr.IsShowCd())
                {
                    m_img_cdBg.SetActive(true);
                    m_EnergyCD.text = Global.gApp.gSystemMgr.gPhysicalPowerMgr.GetCd();
                }
                else
                {
                    m_img_cdBg.SetActive(false);
                }
            }
        }
    }
}
