/*
 * Runs the main-menu overlay: a bar of five menu page items, a top currency bar, and the player's
 * hero icon and nickname. InitOnceInfo builds the page and currency containers by attaching
 * components to serialized nodes, and Release turns them off again. SetCurPage is the central
 * switch: every page item reacts to the change, the new page is recorded and mapped to a currency
 * tab through MainToCurrencyTab, and ShowCurrencyTab then shows that tab's currencies and sets the
 * two canvases. Other screens use the public helpers to lock, refresh and animate currency values,
 * lift menu items above overlays and attach guides.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using DG.Tweening;

namespace MELVILIX
{
	public class CommonUI : DYBaseUI
	{
        /// <summary>
        /// Only ShowCurrencyTab changes these two canvases. It sets their sortingOrder and
        /// planeDistance from TabUICanvasInfo each time the currency tab changes.
        /// </summary>
        private Canvas m_Canvas1;
        private Canvas m_Canvas2;

        /// <summary>
        /// Keyed by CommonMenuEnum and filled once in InitMenuItemInstance with five entries. Every
        /// lookup here indexes the dictionary directly, so an unknown menu value throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<int, MenuItemContainer> m_AllMenuItem = new Dictionary<int, MenuItemContainer>(5);
        /// <summary>
        /// Keyed by CommonCurrencyEnum, not by item type. Each container receives both ids in
        /// MenuInit.
        /// </summary>
        private Dictionary<int, MenuCurrencyContainer> m_AllCurrencyItem = new Dictionary<int, MenuCurrencyContainer>();
        /// <summary>
        /// Keyed by dy_item item-type ids, so it uses a different key space from m_AllCurrencyItem.
        /// Only seven currencies get an icon node. Sesseract and chips have none, so GetIconById
        /// sends those to the default position.
        /// </summary>
        private Dictionary<int, RectTransform> m_IconNode = new Dictionary<int, RectTransform>(2);

        /// <summary>
        /// Holds the current page and starts at the default 0. SetCurPage compares against it, so a
        /// request for the stored value is ignored.
        /// </summary>
        private int m_CurMenum;

        //货币栏UI组合
        private static Dictionary<int, List<int>> CurrencyTabUIMap = new Dictionary<int, List<int>>
        {
            {(int)CurrencyTab.NULL, new List<int>{}}, //无显示
            {(int)CurrencyTab.NormalUI, new List<int>{CommonCurrencyEnum.Gold, CommonCurrencyEnum.Diamond, CommonCurrencyEnum.Energy } }, //默认商店和加载界面
            {(int)CurrencyTab.Tavern, new List<int>{CommonCurrencyEnum.Gold, CommonCurrencyEnum.Diamond, CommonCurrencyEnum.Energy} }, //酒馆
            {(int)CurrencyTab.Shop, new List<int>{CommonCurrencyEnum.STesseract, CommonCurrencyEnum.WeaponChip, CommonCurrencyEnum.Gold, CommonCurrencyEnum.Diamond } }, //商店
            {(int)CurrencyTab.Hero, new List<int>{CommonCurrencyEnum.Gold, CommonCurrencyEnum.Diamond, CommonCurrencyEnum.Energy } }, //英雄
            {(int)CurrencyTab.Weapon, new List<int>{CommonCurrencyEnum.Gold, CommonCurrencyEnum.Diamond, CommonCurrencyEnum.Energy} }, //武器
            {(int)CurrencyTab.Equip, new List<int>{CommonCurrencyEnum.Gold, CommonCurrencyEnum.Diamond, CommonCurrencyEnum.Energy } }, //装备
            {(int)CurrencyTab.Guild, new List<int>{ } }, //公会商店
            {(int)CurrencyTab.Gear, new List<int>{CommonCurrencyEnum.Gold, CommonCurrencyEnum.Diamond, CommonCurrencyEnum.Energy } }, //机器人
            {(int)CurrencyTab.Compound, new List<int>{CommonCurrencyEnum.Gold, CommonCurrencyEnum.Diamond, CommonCurrencyEnum.Energy } }, //活动-兑换商店
            {(int)CurrencyTab.Mech, new List<int>{CommonCurrencyEnum.Gold, CommonCurrencyEnum.Diamond, CommonCurrencyEnum.Energy } }, //英雄机械 
            {(int)CurrencyTab.Counter,new List<int>{CommonCurrencyEnum.Gold, CommonCurrencyEnum.Diamond, CommonCurrencyEnum.Energy }}, //远洋商店
            {(int)CurrencyTab.Equip_UI,new List<int>{CommonCurrencyEnum.Gold, CommonCurrencyEnum.Diamond, CommonCurrencyEnum.Iron, CommonCurrencyEnum.Wood}}, //装备界面
            {(int)CurrencyTab.Hero_UI, new List<int>{CommonCurrencyEnum.Gold, CommonCurrencyEnum.Diamond, CommonCurrencyEnum.Energy } } //英雄界面
        };

        //显示UserMsg猫耳朵
        private static Dictionary<int, bool> ShowUserMsgUIMap = new Dictionary<int, bool>
        {
            {(int)CurrencyTab.NULL, true}, //无显示
            {(int)CurrencyTab.NormalUI, true}, //默认商店和加载界面
            {(int)CurrencyTab.Tavern, true}, //酒馆
            {(int)CurrencyTab.Shop, false}, //商店
            {(int)CurrencyTab.Hero, true}, //英雄
            {(int)CurrencyTab.Weapon, true}, //武器
            {(int)CurrencyTab.Equip, true}, //装备
            {(int)CurrencyTab.Guild, true}, //军团
            {(int)CurrencyTab.Gear, true}, //机器人
            {(int)CurrencyTab.Compound, true}, //活动-兑换商店
            {(int)CurrencyTab.Mech, true}, //英雄机械 
            {(int)CurrencyTab.Counter, true}, //远洋商店
            {(int)CurrencyTab.Equip_UI,false}, //装备界面
            {(int)CurrencyTab.Hero_UI, true} //英雄界面
        };

        //主菜单栏对应侧边栏
        public static Dictionary<int, List<int>> TabUICanvasInfo = new Dictionary<int, List<int>>
        {
            {(int)MemuBarEnum.CommonUI, new List<int>{35, 100, 35, 100} },
            {(int)MemuBarEnum.OpenUI, new List<int>{35, 100, 35, 100} },
            {(int)MemuBarEnum.StarUI, new List<int>{45, 100, 35, 100} },
            {(int)MemuBarEnum.AppUI, new List<int>{45, 100, 35, 100} },
            {(int)MemuBarEnum.HomeUI, new List<int>{50, 80, 35, 100} },
            {(int)MemuBarEnum.GameUI, new List<int>{35, 100, 35, 100} },
            {(int)MemuBarEnum.GameUI2, new List<int>{35, 100, 37, 100} },
            {(int)MemuBarEnum.ShopUI, new List<int>{0, 100, 0, 100} }, //商店界面-EEE弹窗相关
            {(int)MemuBarEnum.DyeUI, new List<int>{55, 80, 35, 100} },
            {(int)MemuBarEnum.RobotUI, new List<int>{45, 100, 35, 100} },
            {(int)MemuBarEnum.GuildUI, new List<int>{55, 100, 35, 100} },
            {(int)MemuBarEnum.BadgeUI, new List<int>{62, 96, 35, 96} },
            {(int)MemuBarEnum.WeaponUI, new List<int>{35, 100, 37, 100} },
            {(int)MemuBarEnum.StarLightUI, new List<int>{55, 100, 35, 100} }
        };

        /// <summary>
        /// Holds the currency tab that was last applied. ShowCurrencyTab never stores
        /// CurrencyTab.NULL, so a request for NULL leaves the previous tab and its layout showing.
        /// </summary>
        private int m_CurCurrencyTab;

        //这个Map表示主界面UI和货币栏的对应关系
        public static Dictionary<int, int> MainToCurrencyTab = new Dictionary<int, int>()
        {
            { CommonMenuEnum.Shop, (int)CurrencyTab.Hero },
            { CommonMenuEnum.Weapon, (int)CurrencyTab.Shop },
            { CommonMenuEnum.Main, (int)CurrencyTab.Tavern },
            { CommonMenuEnum.Role, (int)CurrencyTab.NormalUI },
            { CommonMenuEnum.Campsite, (int)CurrencyTab.Equip_UI },
        };
        //这个Map表示主界面UI和解锁系统表的对应关系
        public static Dictionary<int, int> MainToSystem = new Dictionary<int, int>()
        {
            { CommonMenuEnum.Shop, UnlockSystemShowCfg.ShopSys },
            { CommonMenuEnum.Weapon, UnlockSystemShowCfg.WeaponSys },
            { CommonMenuEnum.Main, 0 },
            { CommonMenuEnum.Role, UnlockSystemShowCfg.EquipSys },
            { CommonMenuEnum.Campsite, UnlockSystemShowCfg.RobotSys }
        };
        /// <summary>
        /// Each container below is set on the prefab through the inspector. The public read-only
        /// properties at the end of the class expose them.
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_UserMsg = new RectTransform_Button_Image_Container();
        [SerializeField]
        private RectTransform_Image_Container m_exp = new RectTransform_Image_Container();
        [SerializeField]
        private RectTransform_Image_Container m_HeroIcon = new RectTransform_Image_Container();
        [SerializeField]
        private RectTransform_Text_Container m_level = new RectTransform_Text_Container();
        [SerializeField]
        private RectTransform_Text_Container m_NickName = new RectTransform_Text_Container();
        [SerializeField]
        private RectTransform_Button_Image_Container m_Config = new RectTransform_Button_Image_Container();
        [SerializeField]
        private RectTransform_Button_Image_Container m_Wood = new RectTransform_Button_Image_Container();
        [SerializeField]
        private RectTransform_Button_Image_Container m_Iron = new RectTransform_Button_Image_Container();
        [SerializeField]
        private RectTransform_Button_Image_Container m_SkillCoreY = new RectTransform_Button_Image_Container();
        [SerializeField]
        private RectTransform_Button_Image_Container m_SkillCoreB = new RectTransform_Button_Image_Container();
        [SerializeField]
        private RectTransform_Button_Image_Container m_sTesseract = new RectTransform_Button_Image_Container();
        [SerializeField]
        private RectTransform_Button_Image_Container m_chips = new RectTransform_Button_Image_Container();
        [SerializeField]
        private RectTransform_Button_Image_Container m_Energy = new RectTransform_Button_Image_Container();
        [SerializeField]
        private RectTransform_Button_Image_Container m_Gold = new RectTransform_Button_Image_Container();
        [SerializeField]
        private RectTransform_Button_Image_Container m_Diamond = new RectTransform_Button_Image_Container();
        [SerializeField]
        private RectTransform_Container m_DefaultIconPos = new RectTransform_Container();
        [SerializeField]
        private RectTransform_Container m_EffectPos = new RectTransform_Container();
        [SerializeField]
        private RectTransform_Image_Container m_menu = new RectTransform_Image_Container();
        [SerializeField]
        private RectTransform_Container m_shop = new RectTransform_Container();
        [SerializeField]
        private RectTransform_Container m_weapon = new RectTransform_Container();
        [SerializeField]
        private RectTransform_Image_Container m_weaponnew = new RectTransform_Image_Container();
        [SerializeField]
        private RectTransform_Image_Container m_weaponLvlUp = new RectTransform_Image_Container();
        [SerializeField]
        private RectTransform_Container m_combat = new RectTransform_Container();
        [SerializeField]
        private RectTransform_Container m_skill = new RectTransform_Container();
        [SerializeField]
        private RectTransform_Image_Container m_equip_can_upgrade = new RectTransform_Image_Container();
        [SerializeField]
        private RectTransform_Image_Container m_equip_new = new RectTransform_Image_Container();
        [SerializeField]
        private RectTransform_Image_Container m_quipped = new RectTransform_Image_Container();
        [SerializeField]
        private RectTransform_Container m_home = new RectTransform_Container();
        [SerializeField]
        private RectTransform_Image_Container m_homeUp = new RectTransform_Image_Container();
        [SerializeField]
        private RectTransform_Image_Container m_menuTop = new RectTransform_Image_Container();
        public override void Init( string name, WndUICfg info )
		{
            // The Canvas1 and Canvas2 children are required here. If either is missing, the
            // chained GetComponent call throws before base.Init runs.
            m_Canvas1 = transform.Find("Canvas1").GetComponent<Canvas>();
            m_Canvas2 = transform.Find("Canvas2").GetComponent<Canvas>();
            base.Init( name,  info );
            ChangeLanguage();

            m_Canvas1 = transform.Find("Canvas1").GetComponent<Canvas>();
            m_Canvas2 = transform.Find("Canvas2").GetComponent<Canvas>();

            // The reward effect is locked to this UI first, and then shown at the EffectPos node's
            // world position.
            Global.gApp.gUiMgr.LockRewardEffect(this);
            Global.gApp.gUiMgr.ShowRewardEffect(m_EffectPos.rectTransform.position, this);

            // Paired with StopBGM in Release, so the menu music lasts as long as this UI.
            Global.gApp.gAudioSource.ZMWave_PlayBGM(AudioConfig.MainBGM, 0, 3);
        }

        /// <summary>
        /// Runs the one-time setup after the base setup. Menu items come first, then currency
        /// items, then the page, so that SetCurPage and ShowCurrencyTab find both dictionaries
        /// filled.
        /// </summary>
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();

            //创建转移到CommonUI上的item
            this.InitMenuItemInstance();
            this.InitCurrencyItemInstance();
            // m_CurMenum is still 0 at this point, so SetCurPage(0) matches the stored value and
            // returns at once. This call shows no page and applies no currency tab.
            this.SetCurPage(0);
            UpdateHeroInfoUi();
            UpdateHeroNameUi();

            //添加事件
            m_UserMsg.button.onClick.AddListener(OnBtnUserMsg);
        }

		/// <summary>
		/// Turns off menu item events and destroys the currency containers before the base release
		/// runs. Only after that is the background music stopped.
		/// </summary>
		public override void Release()
        {
            this.DestroyMenuItemInstance();
            this.DestroyCurrencyItemInstance();
            base.Release();
            Global.gApp.gAudioSource.StopBGM();
        }

        /// <summary>
        /// The flag goes straight to the dispatcher for all three messages. One method therefore
        /// both subscribes and unsubscribes, and the two sets cannot drift apart.
        /// </summary>
        protected override void RegEvent(bool addListener)
        {
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.Language, OnChangeLanguage, addListener);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.HeroDataChange, UpdateHeroInfoUi, addListener);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.PlayerChangeName, UpdateHeroNameUi, addListener);
        }

        /// <summary>
        /// Reads the id of the current fighting hero, looks up its hero data record and loads that
        /// record's icon sprite into the hero icon. The code has no check for a missing record.
        /// </summary>
        private void UpdateHeroInfoUi()
        {
            int curHeroId = Global.gApp.gSystemMgr.gHeroMgr.GetCurFightHero();
            DYHeroItem item = Global.gApp.gGameData.HeroDataN.Get(curHeroId);
            m_HeroIcon.image.sprite = LoadSprite(item.icon);
        }

        private void UpdateHeroNameUi()
        {
            // An empty player name falls back to a localized tip text, so the label is never blank
            // for a new player.
            m_NickName.SetText(Global.gApp.gSystemMgr.gPlayerDataMgr.Name.Equals("") ? Global.gApp.gGameData.GetTipsInCurLanguage(1375) : Global.gApp.gSystemMgr.gPlayerDataMgr.Name);
        }

        /// <summary>
        /// On a language change, the UI manager is asked to open CommonUI and the page is set to
        /// Main. The ?. operator skips this when the result is not a CommonUI. If the page is
        /// already Main, SetCurPage does nothing.
        /// </summary>
        private void OnChangeLanguage()
        {
            var commonUi = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonUI) as CommonUI;
            commonUi?.SetCurPage(CommonMenuEnum.Main);
        }

        private void OnBtnUserMsg()
        {
            // The result of OpenUI is cast with as and then used at once to refresh the
            // name-change screen.
            var changeName = Global.gApp.gUiMgr.OpenUI(DYUICfg.ChangeNameUI) as ChangeNameUI;
            changeName.RefreshUi();
        }

        /// <summary>
        /// Switches the page in a required order. UnShow runs while m_CurMenum still holds the old
        /// page, so each item receives both the new and the old value. Only then is the new page
        /// stored, its currency tab applied and its item shown. Example:
        /// SetCurPage(CommonMenuEnum.Weapon) maps to CurrencyTab.Shop. That shows STesseract,
        /// WeaponChip, Gold and Diamond, and hides the user message block.
        /// </summary>
        public void SetCurPage( int lHMenuEnum )
        {
            if (m_CurMenum != lHMenuEnum)
            {
                //执行公共TAB响应，先关闭
                this.CloseCurPage(lHMenuEnum);

                m_CurMenum = lHMenuEnum;
                this.ShowCurrencyTab(CommonUI.MainToCurrencyTab[m_CurMenum]);

                //然后调用展示
                m_AllMenuItem[m_CurMenum].Show();
            }
        }

        /// <summary>
        /// Starts a guide anchored on the transform that the chosen menu item returns from
        /// GetGuidTsf. It returns whatever the guide manager reports.
        /// </summary>
        public bool TryStartGuid(MELVILIX.DataMgr.DYGuidType guidType, int menuEnum)
        {
            return Global.gApp.gSystemMgr.gGuideMgr.StartGuide(guidType, m_AllMenuItem[menuEnum].GetGuidTsf());
        }

        /// <summary>
        /// Queues a guide step on the chosen menu item's guide transform. step defaults to 0.
        /// </summary>
        public void TryAddGuid(MELVILIX.DataMgr.DYGuidType guidType, int menuEnum, int step = 0)
        {
            Global.gApp.gSystemMgr.gGuideMgr.AddGuide(guidType, m_AllMenuItem[menuEnum].GetGuidTsf(), step);
        }

        /// <summary>
        /// Called before m_CurMenum is updated. Each item gets the incoming page as the first
        /// argument and the outgoing page as the second.
        /// </summary>
        private void CloseCurPage(int curMenuEnum)
        {
            foreach (var item in m_AllMenuItem)
            {
                item.Value.UnShow(curMenuEnum, m_CurMenum);
            }
        }
        #region 主菜单栏

        /// <summary>
        /// Adds a MenuItemContainer component to each of the five nodes at runtime and registers it
        /// under its page id. The int arrays go unchanged to MenuInit. Dictionary.Add throws on a
        /// repeated key, so this must run only once per instance. Events are enabled only after all
        /// five items are registered.
        /// </summary>
        private void InitMenuItemInstance()
        {
            MenuItemContainer tMenuItem;

            tMenuItem = m_shop.gameObject.AddComponent<MenuItemContainer>();
            tMenuItem.MenuInit(this, CommonMenuEnum.Shop, new int[] { 400 });
            m_AllMenuItem.Add(CommonMenuEnum.Shop, tMenuItem);

            tMenuItem = m_weapon.gameObject.AddComponent<MenuItemContainer>();
            tMenuItem.MenuInit(this, CommonMenuEnum.Weapon, new int[]{ 100 });
            m_AllMenuItem.Add(CommonMenuEnum.Weapon, tMenuItem);

            tMenuItem = m_combat.gameObject.AddComponent<MenuItemContainer>();
            tMenuItem.MenuInit(this, CommonMenuEnum.Main, new int[] { DYUnlockSystemUtils.None });
            m_AllMenuItem.Add(CommonMenuEnum.Main, tMenuItem);

            tMenuItem = m_skill.gameObject.AddComponent<MenuItemContainer>();
            tMenuItem.MenuInit(this, CommonMenuEnum.Role, new int[] { 200, 300 });
            m_AllMenuItem.Add(CommonMenuEnum.Role, tMenuItem);

            tMenuItem = m_home.gameObject.AddComponent<MenuItemContainer>();
            tMenuItem.MenuInit(this, CommonMenuEnum.Campsite, new int[] { 916 });
            m_AllMenuItem.Add(CommonMenuEnum.Campsite, tMenuItem);

            foreach (var item in m_AllMenuItem.Values)
            {
                item.SetEventEnable(true);
            }
        }

        /// <summary>
        /// Only turns off each item's events. The components and dictionary entries stay in place.
        /// </summary>
        private void DestroyMenuItemInstance() {
            foreach (var item in m_AllMenuItem.Values)
            {
                item.SetEventEnable(false);
            }
        }

        /// <summary>
        /// Throws for an unknown type instead of returning null.
        /// </summary>
        public RectTransform GetMenuItemRt(int type) {
            return m_AllMenuItem[type].rectTransform();
        }

        //特殊界面保证WS/公会/军团不被遮盖,图标相关不做处理
        public void MoveMenuTopLayer(int type, int order=88)
        {
            //兼容logo界面
            var loginUi = this.transform.Find("Canvas3");
            // Canvas3 is optional. When it exists, its sorting order is raised to the given order,
            // 88 by default.
            if (loginUi != null)
            {
                loginUi.gameObject.GetComponent<Canvas>().sortingOrder = order;
            }

            var targetItem = this.GetMenuItemRt(type);
            // Reparenting under the menuTop node lifts the item above other content. The item
            // stays there until ResetAllMenuLayer moves it back.
            if (targetItem != null)
            {
                targetItem.SetParent(m_menuTop.rectTransform);
            }
        }


        //子界面退出后需要归位相关item
        public void ResetAllMenuLayer()
        {
            // Takes child 0 on each pass because SetParent removes it from menuTop, which lowers
            // childCount until the loop ends. Every child of menuTop is moved, not only items that
            // MoveMenuTopLayer placed there. SetParent appends each one as the last sibling, so
            // the items may come back in a different order from their original one.
            var menuItem = m_menu.rectTransform;
            var menuTop = m_menuTop.rectTransform;
            while (menuTop.childCount > 0)
            {
                var child = menuTop.GetChild(0);
                child.SetParent(menuItem);
            }
        }
        #endregion


        #region 顶部货币栏相关
        public int GetCurMenum() {
            return m_CurMenum;
        }

        /// <summary>
        /// First maps item-type ids to icon nodes for GetIconById and LockValById. Then a
        /// MenuCurrencyContainer is attached to each of nine nodes and keyed by currency enum. Only
        /// Gold, Diamond and Energy get click handlers.
        /// </summary>
        private void InitCurrencyItemInstance()
        {
            MenuCurrencyContainer tMenuItem;
            m_IconNode.Add((int)dy_item.enItemType_diamond, m_Diamond.rectTransform);
            m_IconNode.Add((int)dy_item.enItemType_coin, m_Gold.rectTransform);
            m_IconNode.Add((int)dy_item.enItemType_energy, m_Energy.rectTransform);
            m_IconNode.Add((int)dy_item.enItemType_wood, m_Wood.rectTransform);
            m_IconNode.Add((int)dy_item.enItemType_Iron, m_Iron.rectTransform);
            m_IconNode.Add((int)dy_item.enItemType_SkillCoreY, m_SkillCoreY.rectTransform);
            m_IconNode.Add((int)dy_item.enItemType_SkillCoreB, m_SkillCoreB.rectTransform);

            tMenuItem = m_Energy.gameObject.AddComponent<MenuCurrencyContainer>();
            tMenuItem.MenuInit(CommonCurrencyEnum.Energy, (int)dy_item.enItemType_energy);
            m_AllCurrencyItem.Add(CommonCurrencyEnum.Energy, tMenuItem);

            tMenuItem = m_Gold.gameObject.AddComponent<MenuCurrencyContainer>();
            tMenuItem.MenuInit(CommonCurrencyEnum.Gold, (int)dy_item.enItemType_coin);
            m_AllCurrencyItem.Add(CommonCurrencyEnum.Gold, tMenuItem);

            tMenuItem = m_Diamond.gameObject.AddComponent<MenuCurrencyContainer>();
            tMenuItem.MenuInit(CommonCurrencyEnum.Diamond, (int)dy_item.enItemType_diamond);
            m_AllCurrencyItem.Add(CommonCurrencyEnum.Diamond, tMenuItem);

            tMenuItem = m_sTesseract.gameObject.AddComponent<MenuCurrencyContainer>();
            tMenuItem.MenuInit(CommonCurrencyEnum.STesseract, (int)dy_item.enItemType_sTesseract);
            m_AllCurrencyItem.Add(CommonCurrencyEnum.STesseract, tMenuItem);

            tMenuItem = m_chips.gameObject.AddComponent<MenuCurrencyContainer>();
            tMenuItem.MenuInit(CommonCurrencyEnum.WeaponChip, (int)dy_item.enItemType_chip);
            m_AllCurrencyItem.Add(CommonCurrencyEnum.WeaponChip, tMenuItem);

            tMenuItem = m_Wood.gameObject.AddComponent<MenuCurrencyContainer>();
            tMenuItem.MenuInit(CommonCurrencyEnum.Wood, (int)dy_item.enItemType_wood);
            m_AllCurrencyItem.Add(CommonCurrencyEnum.Wood, tMenuItem);

            tMenuItem = m_Iron.gameObject.AddComponent<MenuCurrencyContainer>();
            tMenuItem.MenuInit(CommonCurrencyEnum.Iron, (int)dy_item.enItemType_Iron);
            m_AllCurrencyItem.Add(CommonCurrencyEnum.Iron, tMenuItem);

            tMenuItem = m_SkillCoreY.gameObject.AddComponent<MenuCurrencyContainer>();
            tMenuItem.MenuInit(CommonCurrencyEnum.SkillCoreY, (int)dy_item.enItemType_SkillCoreY);
            m_AllCurrencyItem.Add(CommonCurrencyEnum.SkillCoreY, tMenuItem);

            tMenuItem = m_SkillCoreB.gameObject.AddComponent<MenuCurrencyContainer>();
            tMenuItem.MenuInit(CommonCurrencyEnum.SkillCoreB, (int)dy_item.enItemType_SkillCoreB);
            m_AllCurrencyItem.Add(CommonCurrencyEnum.SkillCoreB, tMenuItem);

            m_Gold.button.onClick.AddListener(OnAddGold);
            m_Diamond.button.onClick.AddListener(OnAddDiamon);
            m_Energy.button.onClick.AddListener(OnAddEnergy);
        }
        /// <summary>
        /// Calls MenuDestroy on every container but leaves the dictionary entries in place.
        /// </summary>
        private void DestroyCurrencyItemInstance()
        {
            foreach (var item in m_AllCurrencyItem)
            {
                item.Value.MenuDestroy();
            }
        }

        public int GetCurrencyTab()
        {
            return this.m_CurCurrencyTab;
        }

        /// <summary>
        /// Does nothing when the tab is already applied or is NULL. Otherwise every currency is
        /// hidden and the tab's listed ones are shown. The user message block follows
        /// ShowUserMsgUIMap, or stays visible when the tab is absent from it. Example: Shop shows
        /// STesseract, WeaponChip, Gold and Diamond and hides the user message; Guild's empty list
        /// leaves every currency hidden.
        /// </summary>
        public void ShowCurrencyTab(int tabUI)
        {
            if (this.m_CurCurrencyTab != tabUI && tabUI != (int)CurrencyTab.NULL)
            {
                this.m_CurCurrencyTab = tabUI;
                foreach (var item in m_AllCurrencyItem)
                {
                    item.Value.Hide();
                }
                foreach(var item in CurrencyTabUIMap[this.m_CurCurrencyTab])
                {
                    m_AllCurrencyItem[item].Show();
                }

                if(ShowUserMsgUIMap.ContainsKey(this.m_CurCurrencyTab))
                {
                    m_UserMsg.SetActive(ShowUserMsgUIMap[this.m_CurCurrencyTab]);
                }
                else
                {
                    m_UserMsg.SetActive(true);
                }
                
                // This lookup uses the currency tab value as its key, and a missing key throws.
                // The four entries are Canvas1 order, Canvas1 distance, Canvas2 order and Canvas2
                // distance. For example, {45, 100, 35, 100} sets sortingOrder 45 and planeDistance
                // 100 on Canvas1, and sortingOrder 35 and planeDistance 100 on Canvas2.
                var canvesInfoList = TabUICanvasInfo[m_CurCurrencyTab];
                m_Canvas1.sortingOrder = canvesInfoList[0];
                m_Canvas1.planeDistance = canvesInfoList[1];
                m_Canvas2.sortingOrder = canvesInfoList[2];
                m_Canvas2.planeDistance = canvesInfoList[3];
            }
        }

        /// <summary>
        /// Passes the lock flag for itemId to every currency container. On unlock the value is
        /// refreshed, and if the item type has an icon node with a DOTweenAnimation, that animation
        /// restarts. The restart is skipped when playDT is false.
        /// </summary>
        public void LockValById(int itemId, bool lockVal, bool playDT = true)
        {
            foreach (var item in m_AllCurrencyItem)
            {
                item.Value.LockValById(itemId, lockVal);
            }

            if (!lockVal)
            {
                FreshItem(itemId);

                DOTweenAnimation dotween = null;
                if (m_IconNode.ContainsKey(itemId))
                {
                    dotween = m_IconNode[itemId].gameObject.GetComponent<DOTweenAnimation>();
                    if (dotween != null && playDT)
                    {
                        dotween.DORestart();
                    }
                }
            }
        }

        /// <summary>
        /// Passes the refresh to every container with dtCount, which defaults to 0.
        /// </summary>
        public void FreshItem(int itemId, double dtCount=0)
        {
            foreach (var item in m_AllCurrencyItem)
            {
                item.Value.FreshItem(itemId, dtCount);
            }
        }

        /// <summary>
        /// Returns the icon node for an item-type id. An id with no node, such as sTesseract or
        /// chip, logs an error and returns DefaultIconPos, so callers always get a usable
        /// transform.
        /// </summary>
        public RectTransform GetIconById(int id) {
            if (m_IconNode.TryGetValue(id, out RectTransform rt))
            {
                return rt;
            }
            else
            {
                Debug.LogError("no icon Cfg" + id);
                return m_DefaultIconPos.rectTransform;
            }
        }

        /// <summary>
        /// Returns the world position of the menu item's transform. It throws for an unknown menu
        /// value.
        /// </summary>
        public Vector3 GetMenuItemPos(int bTMenuEnum) {
            return m_AllMenuItem[bTMenuEnum].transform.position;
        }

        public void ShowOnlock(int bTMenuEnum, int effectOrder = -1)
        {
            // effectOrder defaults to -1 and goes unchanged to the item's ShowOnLock.
            m_AllMenuItem[bTMenuEnum].ShowOnLock(effectOrder);
        }

        /// <summary>
        /// Shows or hides a single currency regardless of the current tab. ShowCurrencyTab skips a
        /// repeated tab, so this override lasts until a different tab is applied.
        /// </summary>
        public void SetCurrencyItemState(int currencyEnum, bool state)
        {
            if (state)
            {
                m_AllCurrencyItem[currencyEnum].Show();
            }
            else
            {
                m_AllCurrencyItem[currencyEnum].Hide();
            }
        }
        /// <summary>
        /// Sets click handling on all five menu items at once, for example to block page switching
        /// while something else is shown.
        /// </summary>
        public void SetMenuItemClickEnable(bool enable)
        {
            foreach (var menuItem in m_AllMenuItem.Values)
            {
                menuItem.SetClickEnable(enable);
            }
        }
        #endregion
        #region 各种按钮响应
        private void OnAddGold() {
            // Gold and diamond go through the system jump table.
            Global.gApp.gSystemMgr.DirectTo(JumpPageID.AddGold);
        }

        private void OnAddDiamon() {
            Global.gApp.gSystemMgr.DirectTo(JumpPageID.AddDiamond);
        }

        /// <summary>
        /// Energy opens its purchase UI directly instead of using the jump table.
        /// </summary>
        private void OnAddEnergy() {
            Global.gApp.gUiMgr.OpenUI(DYUICfg.GetEnergyUI);
        }
        #endregion
        #region 屏幕节点
        /// <summary>
        /// Each getter returns the same container instance that is serialized on the prefab, so
        /// callers that change its contents change this UI.
        /// </summary>
        public RectTransform_Button_Image_Container UserMsg
        {
            get { return m_UserMsg; }
        }
        public RectTransform_Image_Container exp
        {
            get { return m_exp; }
        }
        public RectTransform_Image_Container HeroIcon
        {
            get { return m_HeroIcon; }
        }
        public RectTransform_Text_Container level
        {
            get { return m_level; }
        }
        public RectTransform_Text_Container NickName
        {
            get { return m_NickName; }
        }
        public RectTransform_Button_Image_Container Config
        {
            get { return m_Config; }
        }
        public RectTransform_Button_Image_Container Wood
        {
            get { return m_Wood; }
        }
        public RectTransform_Button_Image_Container Iron
        {
            get { return m_Iron; }
        }
        public RectTransform_Button_Image_Container SkillCoreY
        {
            get { return m_SkillCoreY; }
        }
        public RectTransform_Button_Image_Container SkillCoreB
        {
            get { return m_SkillCoreB; }
        }
        public RectTransform_Button_Image_Container sTesseract
        {
            get { return m_sTesseract; }
        }
        public RectTransform_Button_Image_Container chips
        {
            get { return m_chips; }
        }
        public RectTransform_Button_Image_Container Energy
        {
            get { return m_Energy; }
        }
        public RectTransform_Button_Image_Container Gold
        {
            get { return m_Gold; }
        }
        public RectTransform_Button_Image_Container Diamond
        {
            get { return m_Diamond; }
        }
        public RectTransform_Container DefaultIconPos
        {
            get { return m_DefaultIconPos; }
        }
        public RectTransform_Container EffectPos
        {
            get { return m_EffectPos; }
        }
        public RectTransform_Image_Container menu
        {
            get { return m_menu; }
        }
        public RectTransform_Container shop
        {
            get { return m_shop; }
        }
        public RectTransform_Container weapon
        {
            get { return m_weapon; }
        }
        public RectTransform_Image_Container weaponnew
        {
            get { return m_weaponnew; }
        }
        public RectTransform_Image_Container weaponLvlUp
        {
            get { return m_weaponLvlUp; }
        }
        public RectTransform_Container combat
        {
            get { return m_combat; }
        }
        public RectTransform_Container skill
        {
            get { return m_skill; }
        }
        public RectTransform_Image_Container equip_can_upgrade
        {
            get { return m_equip_can_upgrade; }
        }
        public RectTransform_Image_Container equip_new
        {
            get { return m_equip_new; }
        }
        public RectTransform_Image_Container quipped
        {
            get { return m_quipped; }
        }
        public RectTransform_Container home
        {
            get { return m_home; }
        }
        public RectTransform_Image_Container homeUp
        {
            get { return m_homeUp; }
        }
        public RectTransform_Image_Container menuTop
        {
            get { return m_menuTop; }
        }
        /// <summary>
        /// Left empty, so there is nothing extra to release for this UI.
        /// </summary>
        protected override void OnReleaseList()
        {
            
        }
        #endregion
    }
}
