/*
 * Runs one tab button of a menu bar. MenuInit caches the child transforms, binds the icon click,
 * records the starting positions as targets and refreshes the lock and badge states. UnShow works
 * out target position, scale, font and colour for this item relative to the selected menu, and
 * Update moves toward those targets each frame through LerpDst. Show and UnShow open and close the
 * panel mapped to MenuEnum. Clicking asks CommonUI to switch page once any linked system is
 * unlocked. Message handlers registered through SetEventEnable recompute badges along a chain:
 * equip, then new, then red, with the grow badge handled on its own.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// 菜单项容器类，用于管理单个菜单项的显示和交互
    /// 继承自DYBaseResUI基类
    /// </summary>
    public class MenuItemContainer : DYBaseResUI
    {
        /// <summary>
        /// 菜单项的枚举值，用于标识不同的菜单项
        /// </summary>
        public int MenuEnum { get; private set; }

        /// <summary>
        /// 普通背景图片的组件引用
        /// </summary>
        private Transform m_NormalBg;

        /// <summary>
        /// 选中状态背景图片的组件引用
        /// </summary>
        private Transform m_SelectBg;

        /// <summary>
        /// 图标容器的组件引用
        /// </summary>
        private Transform m_IconBg;

        private Transform m_IconGray;
        
        /// <summary>
        /// 右侧红色提示的组件引用
        /// </summary>
        private Transform m_RightRed;
        
        /// <summary>
        /// 左侧红色提示的组件引用
        /// </summary>
        private Transform m_LeftRed;

        /// <summary>
        /// 锁定状态图标的组件引用
        /// </summary>
        private Transform m_Lock;

        /// <summary>
        /// 右侧提示的组件引用
        /// </summary>
        private Transform m_Right;

        /// <summary>
        /// 菜单项名称的Text组件
        /// </summary>
        private Text m_Name;

        /// <summary>
        /// 公共UI的引用
        /// </summary>
        private CommonUI m_CommonUI;


        /// <summary>
        /// 普通背景小图的尺寸
        /// </summary>
        private float BgSize = 206;
        

        /// <summary>
        /// 普通背景大图的尺寸
        /// </summary>
        private float BigBgSize = 256;

        /// <summary>
        /// 当前图标的缩放目标
        /// </summary>
        private float m_DestIconScale = 1;

        /// <summary>
        /// 未选中状态下图标的缩放比例
        /// </summary>
        private float m_UnIconSelectScale = 0.72f;

        /// <summary>
        /// 菜单项之间的间隔像素值
        /// </summary>
        private float Interval;

        /// <summary>
        /// 选中动画的播放速度
        /// </summary>
        private float m_EffectSpeed = 15f;

        /// <summary>
        /// 菜单项的目标位置
        /// </summary>
        private Vector3 m_DstPos;

        /// <summary>
        /// 图标的目标位置
        /// </summary>
        private Vector3 m_IconDstPos;

        /// <summary>
        /// 名称文本的目标位置
        /// </summary>
        private Vector3 m_NameDstPos;

        /// <summary>
        /// 右侧元素的目标位置
        /// </summary>
        private Vector3 m_RightDstPos;
        
        /// <summary>
        /// 右侧红色提示的目标位置
        /// </summary>
        private Vector3 m_RightRedDstPos;
        
        /// <summary>
        /// 左侧红色提示的目标位置
        /// </summary>
        private Vector3 m_LeftRedDstPos;
    
        /// <summary>
        /// 计算次数，用于控制动画
        /// </summary>
        private int m_CalcTimes;

        /// <summary>
        /// 相关的系统ID集合
        /// </summary>
        private HashSet<int> mSystemIds = new HashSet<int>();

        // 其他字符串常量用于查找子对象
        private static string Bg = "bg";
        /// <summary>
        /// MenuInit and LerpDst null-check the right, rightred and leftred children, but
        /// dereference bg, select, icon, lock and name directly.
        /// </summary>
        private static string Bg_Select = "select";
        private static string Icon = "icon";
        private static string Lock = "lock";
        private static string RightRed = "rightred";
        private static string LeftRed = "leftred";
        private static string Name = "name";
        private static string Right = "right";

        /// <summary>
        /// 内部使用的系统管理器引用
        /// </summary>
        private DYSystemMgr mSystemMgr { get { return Global.gApp.gSystemMgr; } }

        /// <summary>
        /// 是否允许点击切换功能标志
        /// </summary>
        private bool m_EnableClick = true;

        /// <summary>
        /// 初始化菜单项
        /// </summary>
        /// <param name="commonUI">公共UI引用</param>
        /// <param name="menuEnum">菜单枚举值</param>
        /// <param name="systemIds">关联的系统ID列表</param>
        public void MenuInit(CommonUI commonUI, int menuEnum, params int[] systemIds)
        {
            // A reset counter makes the next UnShow snap into place again instead of animating.
            m_CalcTimes = 0;
            m_CommonUI = commonUI;
            MenuEnum = menuEnum;
            // Ids are added to a set that no shown code clears, so ids from an earlier MenuInit
            // call remain and duplicates collapse.
            foreach (var system in systemIds)
            {
                mSystemIds.Add(system);
            }

            m_NormalBg = transform.Find(Bg);
            m_SelectBg = transform.Find(Bg_Select);
            m_IconBg = transform.Find(Icon);
            m_RightRed = transform.Find(RightRed);
            m_LeftRed = transform.Find(LeftRed);
            m_Lock = transform.Find(Lock);
            m_Name = transform.Find(Name).GetComponent<Text>();
            m_Right = transform.Find(Right);

            // 为图标添加点击事件
            m_IconBg.GetComponent<Button>().onClick.RemoveAllListeners();
            // Clearing the listeners first keeps repeated MenuInit calls from binding OnIconClick
            // more than once.
            m_IconBg.GetComponent<Button>().onClick.AddListener(OnIconClick);

            // 保存目标位置
            m_DstPos = transform.localPosition;
            // Recording the current layout as the targets means LerpDst holds every part in place
            // until UnShow sets new targets.
            m_IconDstPos = m_IconBg.localPosition;
            m_NameDstPos = m_Name.transform.localPosition;
            if (m_Right != null)
            {
                m_RightDstPos = m_Right.localPosition;
            }
            if (m_RightRed != null)
            {
                m_RightRedDstPos = m_RightRed.localPosition;
            }
            if (m_LeftRed != null)
            {
                m_LeftRedDstPos = m_LeftRed.localPosition;
            }

            // 初始化名称颜色
            m_Name.color = DYColorUtil.C8BA3D1FF;

            // 更新锁定状态和提醒状态
            UpdateLockState();
            // The badge update writes to CommonUI objects, so it relies on m_CommonUI having been
            // assigned above.
            UpdateNoticeState();
        }

        
        /// <summary>
        /// 驻军系统状态改变时的回调
        /// </summary>
        private void OnCampsiteBuildingStateChange()
        {
            UpdateNoticeState();
        }

        /// <summary>
        /// 设置事件监听的开启和关闭
        /// </summary>
        /// <param name="isReg">是否注册事件</param>
        public void SetEventEnable(bool isReg)
        {
            // MenuInit does not call this method. Pass true to subscribe and false to remove the
            // same handlers.
            Global.gApp.gMsgDispatcher.RegEvent<int, double>(MsgIds.GoldChanged, OnGoldChanged, isReg);
            Global.gApp.gMsgDispatcher.RegEvent<int, double, double>(MsgIds.ItemChanged, OnItemChanged, isReg);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.PassedMainPass, OnPassedMainPass, isReg);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.EquipmentWearStateChange, UpdateNoticeState, isReg);

            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.HeroDataChange, UpdateNoticeState, isReg);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.WeaponLvUp, UpdateNoticeState, isReg);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.WeaponQualityLvUp, UpdateNoticeState, isReg);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.WeaponDataChange, UpdateNoticeState, isReg);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.EquipWeaponChanged, UpdateNoticeState, isReg);

            // RobotInfoChange and ShopStateChange refresh only the equip, new and red chain, not
            // the grow badge.
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.RobotInfoChange, UpdateEquipState, isReg);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.ShopStateChange, UpdateEquipState, isReg);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.RobotInfoChange, UpdateEquipState, isReg);
            // Campsite changes go through the full notice update, grow badge included.
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.CampsiteBuildingStateChange, OnCampsiteBuildingStateChange, isReg);
        }

        /// <summary>
        /// 更新方法
        /// </summary>
        private void Update()
        {
            // Animation starts only from the second UnShow, because the first one snaps. Long
            // frames close more of the gap, and Lerp clamps the factor at 1. At 60 fps the factor
            // is about 0.0167 * 15 = 0.25, so each frame closes a quarter of the remaining gap.
            if (m_CalcTimes > 1)
                LerpDst(Time.deltaTime * m_EffectSpeed);
        }

        /// <summary>
        /// 向目标位置插值
        /// </summary>
        /// <param name="dt">时间增量</param>
        private void LerpDst(float dt)
        {
            // While a guide is active, a factor of 1 makes every Lerp land exactly on its target,
            // so items jump instead of sliding.
            if (Global.gApp.gSystemMgr.gGuideMgr.HasGuid())
            {
                dt = 1;
            }
            // 对主体部分进行插值
            transform.localPosition = Vector3.Lerp(transform.localPosition, m_DstPos, dt);
            m_IconBg.localPosition = Vector3.Lerp(m_IconBg.localPosition, m_IconDstPos, dt);
            if (m_Right != null)
            {
                m_Right.localPosition = Vector3.Lerp(m_Right.localPosition, m_RightDstPos, dt);
            }
            if (m_RightRed != null)
            {
                m_RightRed.localPosition = Vector3.Lerp(m_RightRed.localPosition, m_RightRedDstPos, dt);
            }
            if (m_LeftRed != null)
            {
                m_LeftRed.localPosition = Vector3.Lerp(m_LeftRed.localPosition, m_LeftRedDstPos, dt);
            }
            m_IconBg.localScale = Vector3.Lerp(m_IconBg.localScale, m_DestIconScale * Vector3.one, dt);
            // The lock copies the icon's result after the icon has been interpolated, so it
            // follows the icon exactly, with no lag of its own.
            m_Lock.localPosition = m_IconBg.localPosition;
            m_Lock.localScale = m_IconBg.localScale;
            // Only the name's position is animated. UnShow sets its colour and font size at once.
            m_Name.transform.localPosition = Vector3.Lerp(m_Name.transform.localPosition, m_NameDstPos, dt);
        }

        /// <summary>
        /// 图标点击回调
        /// </summary>
        private void OnIconClick()
        {
            // When clicking is disabled the method returns before the click sound, so the tap
            // produces no feedback.
            if (!m_EnableClick)
            {
                return;
            }
            Global.gApp.gAudioSource.ZMWave_PlayOneShot(AudioConfig.Main_Click, DYAudioType.DYUIAudio);
            // 检查系统是否已解锁
            foreach (var system in mSystemIds)
            {
                // One unlocked id is enough to switch the page, even if the others are still
                // locked.
                if (DYUnlockSystemUtils.IsUnlockSystem(system))
                {
                    // 设置当前页为该菜单项
                    m_CommonUI.SetCurPage(MenuEnum);
                    return;
                }
            }
            // This is reached only when no id passed the check above. The loop stops at the first
            // call that returns false.
            foreach (var system in mSystemIds)
            {
                // 显示未解锁提示
                if (DYUnlockSystemUtils.IsUnlockSystem(system, true) == false)
                    return;
            }
        }

        /// <summary>
        /// 显示菜单项
        /// </summary>
        public void Show()
        {
            // Show swaps in the selected background. The layout for the selected item still comes
            // from UnShow's branch for a difference of zero.
            HandlePanel(true);
            m_NormalBg.gameObject.SetActive(false);
            m_SelectBg.gameObject.SetActive(true);
        }

        /// <summary>
        /// 取消显示菜单项
        /// </summary>
        /// <param name="showMenu">当前显示的菜单</param>
        /// <param name="preShoeMenu">即将显示的菜单</param>
        public void UnShow(int showMenu, int preShoeMenu)
        {
            // Only the item that was shown before closes its panel. Every item recomputes its
            // layout below.
            if (preShoeMenu == MenuEnum)
            {
                HandlePanel(false);
            }
            // Slots are spaced evenly around menu 3. No shown code assigns Interval, so it stays
            // 0. For example, MenuEnum 1 gives (1-3)*206 = -412, and menu 3 gives 0.
            float x = (MenuEnum - 3) * (BgSize + Interval);
            int menuList = MenuEnum - showMenu;
            // Both branches leave y at 0, so only x changes between layouts.
            float y = 0f;
            m_DestIconScale = 1;
            if (menuList != 0)
            {
                y = 0f;
                m_DestIconScale = m_UnIconSelectScale;
                // Integer division gives +1 or -1, pushing each item away from the selected one by
                // (256-206)/2 = 25. With menu 3 selected, item 1 ends at -437 and item 5 at 437,
                // which leaves room for the wider selected background.
                x = x + ((menuList / Mathf.Abs(menuList)) * ((BigBgSize - BgSize) / 2.0f));
                m_IconDstPos = new Vector3(0f, 16f, 0f);
                m_NameDstPos = new Vector3(0f, -58f, 0f);
                m_Name.color = DYColorUtil.C8BA3D1FF;
                m_Name.fontSize = 30;
                m_RightDstPos = new Vector3(65f, 65f, 0f);
                m_RightRedDstPos = new Vector3(65f, 65f, 0f);
                m_LeftRedDstPos = new Vector3(-65f, 65f, 0f);
            }
            else
            {
                m_Name.fontSize = 40;
                m_IconDstPos = new Vector3(0f, 37f, 0f);
                m_NameDstPos = new Vector3(0f, -55f, 0f);
                m_RightDstPos = new Vector3(95f, 70f, 0f);
                m_RightRedDstPos = new Vector3(95f, 70f, 0f);
                m_LeftRedDstPos = new Vector3(-95f, 70f, 0f);
                m_Name.color = Color.white;
                // 将当前项设置为最后一个子对象，使其显示在顶层
                transform.SetAsLastSibling();
            }
            m_DstPos = new Vector3(x, y, 0f);
            m_NormalBg.gameObject.SetActive(true);
            m_SelectBg.gameObject.SetActive(false);
            // The first call after MenuInit snaps through LerpDst(1). After that the counter keeps
            // growing and Update animates.
            m_CalcTimes++;
            if (m_CalcTimes == 1)
            {
                m_CalcTimes = 1;
                LerpDst(1f);
            }
        }

        /// <summary>
        /// 处理界面显示
        /// </summary>
        /// <param name="open">是否打开</param>
        private void HandlePanel(bool open)
        {
            // 根据菜单枚举打开或关闭对应的面板
            if (MenuEnum == 3)
            {
                // Menu 3 is the centre slot in UnShow's layout. Values other than 1 to 5 open or
                // close no panel.
                OpenOrClosePanel(open, DYUICfg.MainUI);
            }
            else if (MenuEnum == 2)
            {
                OpenOrClosePanel(open, DYUICfg.WeaponUI);
            }
            else if (MenuEnum == 1)
            {
                OpenOrClosePanel(open, DYUICfg.ShopUI);
            }
            else if (MenuEnum == 4)
            {
                OpenOrClosePanel(open, DYUICfg.EquipmentUI);
            }
            else if (MenuEnum == 5) // 驻军系统
            {
                OpenOrClosePanel(open, DYUICfg.CampsiteUI);
            }
        }

        /// <summary>
        /// 打开或关闭指定面板
        /// </summary>
        /// <param name="open">是否打开</param>
        /// <param name="panelName">面板名称</param>
        private void OpenOrClosePanel(bool open, string panelName)
        {
            if (open)
            {
                // Panels are opened and closed by their config name through the UI manager.
                Global.gApp.gUiMgr.OpenUI(panelName);
            }
            else
            {
                Global.gApp.gUiMgr.CloseUI(panelName);
            }
        }

        /// <summary>
        /// 更新锁定状态
        /// </summary>
        private void UpdateLockState()
        {
            // The lock icon hides as soon as any linked id is unlocked. With an empty id set the
            // lock stays visible.
            foreach (var system in mSystemIds)
            {
                if (DYUnlockSystemUtils.IsUnlockSystem(system))
                {
                    m_Lock.gameObject.SetActive(false);
                    return;
                }
            }
            m_Lock.gameObject.SetActive(true);
        }

        /// <summary>
        /// 显示解锁效果
        /// </summary>
        /// <param name="effectOrder">特效排序</param>
        public void ShowOnLock(int effectOrder)
        {
            UpdateLockState();
            // Calling DORestart and then DOPlay replays the icon's tween from its start.
            m_IconBg.gameObject.GetComponent<DOTweenAnimation>().DORestart();
            m_IconBg.gameObject.GetComponent<DOTweenAnimation>().DOPlay();
            // Passing -1 places the effect one above CommonUI's own order; for example, an order
            // of 10 gives 11.
            int order = effectOrder == -1 ? m_CommonUI.GetUiInfo().Order + 1 : effectOrder;
            // The item that is currently selected loads a different effect path from the other
            // items.
            if (m_CommonUI.GetCurMenum() == MenuEnum)
            {
                UiTools.GetEffect(DYUIResCfg.GetUnlocSysEffectPath("texiao_jiesuo1"), this.transform, order);
            }
            else
            {
                UiTools.GetEffect(DYUIResCfg.GetUnlocSysEffectPath("texiao_jiesuo"), this.transform, order);
            }
        }

        /// <summary>
        /// 显示或隐藏背景
        /// </summary>
        /// <param name="isShow">是否显示</param>
        public void ShowBg(bool isShow)
        {
            // "bg" is the same child as m_NormalBg, which Show and UnShow also toggle, so
            // whichever call comes last decides.
            var bg = this.transform.Find("bg");
            if (bg != null)
            {
                bg.gameObject.SetActive(isShow);
            }
        }

        /// <summary>
        /// 获取图标引用，用于新手引导
        /// </summary>
        public Transform GetGuidTsf()
        {
            // This returns the icon itself, the same transform that carries the click button and
            // the unlock tween.
            return m_IconBg;
        }

        /// <summary>
        /// 设置可点击
        /// </summary>
        /// <param name="bo"></param>
        public void SetClickEnable(bool bo)
        {
            m_EnableClick = bo;
        }

        /// <summary>
        /// 通关主线关卡事件回调
        /// </summary>
        private void OnPassedMainPass()
        {
            // Unlike the other handlers, this one also refreshes the lock icon.
            UpdateNoticeState();
            UpdateLockState();
        }

        /// <summary>
        /// 金币发生变化回调
        /// </summary>
        private void OnGoldChanged(int item, double after)
        {
            // The message arguments are ignored, and every badge is recomputed.
            UpdateNoticeState();
        }

        /// <summary>
        /// 物品发生变化回调
        /// </summary>
        private void OnItemChanged(int itemId, double oriVal, double curValue)
        {
            UpdateNoticeState();
        }

        /// <summary>
        /// 更新提示状态（装备、新品、成长）
        /// </summary>
        private void UpdateNoticeState()
        {
            // The equip check runs first, because its result suppresses the new badge, and the new
            // badge in turn suppresses the red dot.
            UpdateEquipState();
            UpdateGrowState();
        }

        /// <summary>
        /// 更新新品状态
        /// </summary>
        /// <param name="hasEquip">是否已装备</param>
        private void UpdateNewState(bool hasEquip)
        {
            // 已装备或没有新品时，隐藏新品提示
            bool hasNew = !hasEquip && HasNewNotice();
            switch (MenuEnum)
            {
                case CommonMenuEnum.Weapon:
                    m_CommonUI.weaponnew.SetActive(hasNew);
                    break;
                case CommonMenuEnum.Role: m_CommonUI.equip_new.SetActive(hasNew);
                    break;
            }
            
            // The red dot is suppressed when either the equipped or the new badge is on. For
            // example, a Role item with a recommended equip shows the equipped badge only.
            UpdateRedState(hasEquip || hasNew);
        }

        /// <summary>
        /// 更新红点状态
        /// </summary>
        /// <param name="hasNew"></param>
        private void UpdateRedState(bool hasNew)
        {
            // Only Role, Shop and Campsite have a red dot here. Other menus leave m_RightRed
            // unchanged.
            bool hasRed = !hasNew && HasRedNotice();
            if(MenuEnum == CommonMenuEnum.Role
               || MenuEnum == CommonMenuEnum.Shop
               || MenuEnum == CommonMenuEnum.Campsite)
            {
                m_RightRed.gameObject.SetActive(hasRed);
            } 
        }

        /// <summary>
        /// 更新装备状态
        /// </summary>
        private void UpdateEquipState()
        {
            bool hasEquip = HasEquipNotice();
            if (MenuEnum == CommonMenuEnum.Role)
            {
                // Only Role owns the equipped badge, but every menu continues into the new and red
                // checks.
                m_CommonUI.quipped.SetActive(hasEquip);
            }

            UpdateNewState(hasEquip);
        }

        /// <summary>
        /// 更新成长状态
        /// </summary>
        private void UpdateGrowState()
        {
            bool hasGrow = HasGrowNotice();
            // Menus other than Role, Weapon and Campsite leave every grow badge unchanged.
            switch (MenuEnum)
            {
                case CommonMenuEnum.Role:
                    m_CommonUI.equip_can_upgrade.SetActive(hasGrow);
                    break;
                case CommonMenuEnum.Weapon:
                    m_CommonUI.weaponLvlUp.SetActive(hasGrow);
                    break;
                case CommonMenuEnum.Campsite:
                {
                    m_CommonUI.homeUp.SetActive(hasGrow);
                    break;
                }
            }
        }

        /// <summary>
        /// 判断是否有红点提醒
        /// </summary>
        /// <returns></returns>
        private bool HasRedNotice()
        {
            // Each case ORs the checks of several managers. Any menu not listed returns false.
            switch (MenuEnum)
            {
                case CommonMenuEnum.Role:
                    return mSystemMgr.gRobotMgr.HasRedTips()
                           || mSystemMgr.gEquipMgr.HasRedTips();
                case CommonMenuEnum.Shop:
                    return Global.gApp.gSystemMgr.gShopMgr.CheckShopRed()
                           || Global.gApp.gSystemMgr.gShopDrawMgr.CheckShopRed()
                           || Global.gApp.gSystemMgr.gActivityRobotPoolMgr.IsRed();
                case CommonMenuEnum.Campsite:
                {
                    return Global.gApp.gSystemMgr.gCampsiteMgr.IsShowRed();
                }
            }
            return false;
        }

        /// <summary>
        /// 新品标记
        /// </summary>
        /// <returns></returns>
        private bool HasNewNotice()
        {
            // Only Weapon and Role can report a new item. For Role, a new hero or a new robot tip
            // is enough.
            switch (MenuEnum)
            {
                case CommonMenuEnum.Weapon:
                    return Global.gApp.gSystemMgr.gWeaponMgr.CheckWaitWeaponUnlock();
                case CommonMenuEnum.Role:
                   return Global.gApp.gSystemMgr.gHeroMgr.IsExistNewHero() 
                          || Global.gApp.gSystemMgr.gRobotMgr.HasNewTips();
            }
            return false;
        }

        /// <summary>
        /// 成长标记
        /// </summary>
        /// <returns></returns>
        private bool HasGrowNotice()
        {
            switch (MenuEnum)
            {
                case CommonMenuEnum.Role:
                    return mSystemMgr.gRobotMgr.HasPromoteTips();
                case CommonMenuEnum.Weapon:
                    return Global.gApp.gSystemMgr.gWeaponMgr.CheckWhetherThereWeaponCanLvlUp();
                case CommonMenuEnum.Campsite:
                {
                    return Global.gApp.gSystemMgr.gCampsiteMgr.IsShowGrow();
                }
            }
            return false;
        }



        /// <summary>
        /// 装备可换标记
        /// </summary>
        /// <returns></returns>
        private bool HasEquipNotice()
        {
            // This is true only for Role, and only when GetRecommendEquip(0) returns a non-null
            // result.
            return MenuEnum == CommonMenuEnum.Role && mSystemMgr.gEquipMgr.GetRecommendEquip(0) != null;
        }
    }
}
