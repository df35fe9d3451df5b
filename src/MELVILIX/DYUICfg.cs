/*
 * Maps UI panel names to the settings used to load and show them, alongside a few direct prefab
 * paths, the battle atlas path and a shared HP dictionary. Each panel name is a static string
 * (three are const) that is used as a key into gUIInfo, whose WndUICfg values carry the prefab
 * ResPath and display settings such as Order, UILevel, PlaneDistance, TouchMaskName and the touch,
 * escape, keep and unload flags. All state is static and is built once, when the class is first
 * touched. gUIInfo is filled by a collection initializer that runs after every static string field
 * declared above it has been assigned. Referring to a panel through its field rather than a typed
 * literal keeps the lookup key equal to the one its entry was stored under.
 */
using System.Collections.Generic;

namespace MELVILIX
{
    /// <summary>
    /// Static field initializers run top to bottom, so every static key used inside gUIInfo must be
    /// declared above it. A key declared below would still be null when the initializer runs,
    /// Dictionary.Add would throw ArgumentNullException, and the failure would surface as a
    /// TypeInitializationException on the first use of DYUICfg. The three const keys are exempt
    /// because their values are fixed at compile time.
    /// </summary>
    public class DYUICfg
	{
        ///////////////////////////////////////////缓存及公共资源
        public static string BossHP = "BossHP";

        /// <summary>
        /// Starts empty and is shared by every caller because it is static. Dictionary is not
        /// synchronized, so concurrent writers from several threads would need their own locking; a
        /// second Add with the same key throws, while the indexer overwrites.
        /// </summary>
        public static Dictionary<string, string> HpPath = new Dictionary<string, string>();

        ///////////////////////////////////////////公共通用UI
        public static string CommonUI = "CommonPanel";
        /// <summary>
        /// Sorting order CommonGetItemAniUI lifts the target menu buttons to, one above its own
        /// Order (88), so the buttons show over the flying rewards.
        /// </summary>
        public static int OrderEffectMenu = 89;

        /// <summary>
        /// A direct prefab path rather than a gUIInfo key. It sits under the same PrefabsN/UI root
        /// as the ResPath values in gUIInfo, so a folder move has to be applied to both places.
        /// </summary>
        public static string TouchMaskUi = "PrefabsN/UI/Resident/TouchMask"; // 蒙黑UI
        /// <summary>
        /// Also a direct path under PrefabsN/UI/Resident, the folder that holds the LoggingIn,
        /// LoginUI and LoadingUI prefabs registered in gUIInfo.
        /// </summary>
        public static string CanvasPath = "PrefabsN/UI/Resident/Canvas";    // 画布

        /// <summary>
        /// Another direct path in the Resident folder; GameTipsUi has no entry of its own in
        /// gUIInfo, so it is not looked up there.
        /// </summary>
        public static string GameTipsUi = "PrefabsN/UI/Resident/GameTipsUi"; // 提示
        /// <summary>
        /// Lives in PrefabsN/UI/Common, the same folder as the ConfirmCommonUI, ChooseItemUI,
        /// CurrencyExchangeUI, ItemPurchaseUI and GameRatingUI prefabs.
        /// </summary>
        public static string TipTouchMask = "PrefabsN/UI/Common/m_btn_touchMask";

        /// <summary>
        /// Direct path to a prefab in the HP folder; no gUIInfo entry refers to that folder.
        /// </summary>
        public static string MonsterHud = "PrefabsN/UI/HP/NormalHP";            // 怪物血条
        ///////////////////////////////////////////UI路径
        public static string AtlasPath = "SpriteAtlas/BattleAtlas";
        /// <summary>
        /// Its entry loads NMainUi (a file name that differs from the key), on level NORMAL at
        /// Order -1000, with TouchMaskName Canvas1. Unlike most full-screen entries here, it does
        /// not set UnRespondEscape.
        /// </summary>
        public static string MainUI = "MainUI";//主界面
        /// <summary>
        /// Its entry sets NoTouchMask and UnRespondEscape at Order -1000; BeHitted and
        /// BattleGuideUI use the same combination of flags.
        /// </summary>
        public static string BattleUI = "BattleUI";//战斗主界面
        /// <summary>
        /// Same settings as BattleUI plus PlaneDistance 90, the only battle-folder entry besides
        /// RewardEffectUi-style overlays that sets a plane distance.
        /// </summary>
        public static string BattleGuideUI = "BattleGuideUI";//主界面引导
        /// <summary>
        /// Order 50, which it shares with BattleResult, BattleBuff, BattleBossBuff, RobotCiTiaoPop
        /// and CitiaoUnlock; it sets UnRespondEscape but no touch-close flag.
        /// </summary>
        public static string BattlePause = "BattlePause";//战斗暂停界面
        /// <summary>
        /// Order -1000 with UnRespondEscape; unlike EliteWarning and GroupWarning it does not set
        /// NoTouchMask.
        /// </summary>
        public static string BossWarning = "BossWarning";//boss警告界面
        /// <summary>
        /// The key is "PrewarTips" while its prefab file is PrewarTipsUI; the entry is TOOLTIP at
        /// Order 85 with TouchEmptyClose on.
        /// </summary>
        public static string PreWarTips = "PrewarTips";
        /// <summary>
        /// Order 47 with TouchEmptyClose true, identical in settings to BattleWin apart from the
        /// prefab.
        /// </summary>
        public static string BattleLose = "BattleLose";// 战斗失败界面
        /// <summary>
        /// Shares Order 47 with BattleLose, so neither is placed above the other by Order alone.
        /// </summary>
        public static string BattleWin = "BattleWin";//战斗胜利
        /// <summary>
        /// Order 50, three above the win and lose panels' 47, with TouchEmptyClose explicitly false
        /// where those two set it true.
        /// </summary>
        public static string BattleResult = "BattleResult";//结算界面
        /// <summary>
        /// Order 52, the highest Order among the battle panels in the Battle folder, above
        /// BattlePause's 50.
        /// </summary>
        public static string FightRespawn = "FightRespawn";//复活界面
        /// <summary>
        /// Order 49 with TouchMaskName Canvas1, placing it between the win/lose panels at 47 and
        /// the pause panel at 50.
        /// </summary>
        public static string FightTryExpRobot = "FightTryExpRobot";//试用经验机器人界面
        /// <summary>
        /// Shares the DataTips folder with SyncDataFailedUI, UpAppUI and DataError; it sets Keep
        /// and PlaneDistance 5 at Order 150, the same Order as NetWorkingUI.
        /// </summary>
        public static string ConfirmNetUI="ConfirmNetUI";
        /// <summary>
        /// Loaded from the Common folder with PlaneDistance 5 and UnRespondEscape at Order 60, the
        /// same Order as GameConfigUI.
        /// </summary>
        public static string ConfirmCommonUI = "ConfirmCommonUI";
        /// <summary>
        /// PlaneDistance 5 at Order 130, above the login and loading panels at 100 and 110 but
        /// below the DataTips panels at 149 and up.
        /// </summary>
        public static string TimeErrorUI = "TimeErrorUI";
        /// <summary>
        /// TOOLTIP at Order 90 with TouchEmptyClose, tied on Order with DebugUI.
        /// </summary>
        public static string GameRatingUI = "GameRatingUI";
        /// <summary>
        /// Keep, PlaneDistance 5, Order 200; it shares the highest Order in the table with
        /// DataError.
        /// </summary>
        public static string UpAppUI = "UpAppUI";
        /// <summary>
        /// Same settings as UpAppUI, including Order 200, so their relative placement is not
        /// decided by Order.
        /// </summary>
        public static string DataError = "DataError";
        /// <summary>
        /// Order 149, one below ConfirmNetUI's 150 in the same folder; with Keep and PlaneDistance
        /// 5 like its neighbours.
        /// </summary>
        public static string SyncDataFailedUI = "SyncDataFailedUI";
        /// <summary>
        /// The key is "BattleBuffUI", matching its prefab file name; Order 50 with UnRespondEscape.
        /// </summary>
        public static string BattleBuff = "BattleBuffUI";//战斗buff
        /// <summary>
        /// Same Order and flags as BattleBuff, loaded from BattleBuff_bossUI in the Battle folder.
        /// </summary>
        public static string BattleBossBuff = "BattleBuff_bossUI";//战斗buff
        /// <summary>
        /// Its prefab file is LogoUi, differing from the key in case only; asset paths and
        /// dictionary keys are matched separately, so the mismatch does not affect the lookup.
        /// </summary>
        public static string LogoUI = "LogoUI";
        /// <summary>
        /// Order 100, below LoggingIn and LoadingUI at 110, with UnRespondEscape.
        /// </summary>
        public static string LoginUI = "LoginUI";//登陆中
        /// <summary>
        /// Order 110, tied with LoadingUI; both live in the Resident folder.
        /// </summary>
        public static string LoggingIn = "LoggingIn";//登陆中
        /// <summary>
        /// Order 110 with UnRespondEscape, the same as LoggingIn.
        /// </summary>
        public static string LoadingUI = "LoadingUI";//加载界面
        /// <summary>
        /// Level NORMAL at Order -1000 with UnRespondEscape and TouchEmptyClose false, the same
        /// escape and touch settings EquipmentUI and EquipmentFuse use.
        /// </summary>
        public static string WeaponUI = "WeaponUI";//武器界面
        /// <summary>
        /// Level NORMAL at Order 30 with PlaneDistance 100 and UnRespondEscape.
        /// </summary>
        public static string ShopUI = "ShopUI";//商店界面
        /// <summary>
        /// Order 90 on level NORMAL with TouchEmptyClose; the entry's NoTouchMask is set so that
        /// taps outside the panel still reach the scene, per its inline comment.
        /// </summary>
        public static string DebugUI = "DebugUI";//点击屏幕debug任意位置触发的设置界面
        /// <summary>
        /// The key is "GameConfigPanel" while its prefab file is GameConfigUI; it sets UnLoadRes
        /// and TouchEmptyClose at Order 60.
        /// </summary>
        public static string GameConfigUI = "GameConfigPanel";//游戏设置界面
        /// <summary>
        /// Loaded from the GameConfig folder with UnLoadRes at Order 62, two above the settings
        /// panel it is opened beside.
        /// </summary>
        public static string GiftCodeUI = "GiftCodeUI";//礼品码
        /// <summary>
        /// UnLoadRes and TouchEmptyClose at Order 40 with TouchMaskName Canvas1.
        /// </summary>
        public static string SignInUI = "SignInUI";//签到
        /// <summary>
        /// TOOLTIP at Order 40 with TouchEmptyClose, the same Order as MailUI, DailyPackUI and
        /// FallRewardsUI.
        /// </summary>
        public static string DailyQuestsUI = "DailyQuestsUI";//每日任务
        /// <summary>
        /// NoTouchMask with TouchEmptyClose false, TOOLTIP, Order -1000.
        /// </summary>
        public static string HeroDrawUI = "HeroDrawUI";//英雄召唤
        /// <summary>
        /// TOOLTIP at Order 65 with TouchEmptyClose; shares the HeroDraw folder with HeroDrawUI and
        /// HeroDetailUI.
        /// </summary>
        public static string HeroDrawQuestUI = "HeroDrawQuestUI";
        /// <summary>
        /// Same Order 65 and flags as HeroDrawQuestUI, loaded from the GetEnergyUI folder.
        /// </summary>
        public static string GetEnergyUI = "GetEnergyUI";
        /// <summary>
        /// TOOLTIP at Order 35 with TouchEmptyClose, loaded from Shop/UpPool.
        /// </summary>
        public static string EquipUpPoolTipsUI = "EquipUpPoolTipsUI";//装备up池子
        /// <summary>
        /// Identical settings to EquipUpPoolTipsUI, including Order 35, from the same Shop/UpPool
        /// folder.
        /// </summary>
        public static string RobotUpPoolTipsUI = "RobotUpPoolTipsUI";//机器人up池子
        /// <summary>
        /// TOOLTIP at Order 40 with TouchEmptyClose; MailUIDetails sits two above it at 42.
        /// </summary>
        public static string MailUI = "MailUI";//邮件
        /// <summary>
        /// Order 42, two above MailUI's 40, so the details panel is ordered above the list.
        /// </summary>
        public static string MailUIDetails = "MailUIDetails";//邮件详细
        /// <summary>
        /// TOOLTIP at Order 40 with PlaneDistance 100 and TouchEmptyClose.
        /// </summary>
        public static string DailyPackUI = "DailyPackUI";// 每日礼包
        /// <summary>
        /// Order 43, three above DailyPackUI, with the same PlaneDistance 100.
        /// </summary>
        public static string DailyPackTip = "DailyPackTip";
        /// <summary>
        /// Loaded from the DailyPackUI folder but configured differently from its neighbours: Order
        /// -1000, TouchMaskName Canvas1 and no UILevel.
        /// </summary>
        public static string TurnTableUI = "TurnTableUI";
        /// <summary>
        /// Same settings as BattleUI (NoTouchMask, UnRespondEscape, Order -1000), loaded from the
        /// Battle folder.
        /// </summary>
        public static string BeHitted = "BeHitted";
        /// <summary>
        /// TOOLTIP at Order 100 from the Guid folder, with TouchEmptyClose.
        /// </summary>
        public static string UnlockSystemUI = "UnlockSystemUI";//解锁新系统
        /// <summary>
        /// Its entry and the one under CommonGetItemUI_CommonGetItemUI_Tips_itemOpen load the same
        /// ResPath with identical settings; they differ only in key, so each is stored and looked
        /// up separately.
        /// </summary>
        public static string CommonGetItemUI = "CommonGetItemUI"; // 获取道具过程界面
        /// <summary>
        /// CommonGetItemUI opened with a CommonGetItemUI_CommonGetItemUI_Tips_itemOpenEventArgs: it
        /// shows the "itemId|count" entries it carries.
        /// </summary>
        public static string CommonGetItemUI_CommonGetItemUI_Tips_itemOpen = "CommonGetItemUI_CommonGetItemUI_Tips_itemOpen";
        /// <summary>
        /// Parts of the daily shop's special offer, loaded through DYUiMgr.GetUiPrefab and never
        /// opened as panels.
        /// </summary>
        public static string DailyShopNode_DailyOldShop_DailyOldShopOpen = "DailyShopNode_DailyOldShop_DailyOldShopOpen";
        /// <summary>
        /// Like the open variant above it, its entry sets only ResPath; every other WndUICfg member
        /// keeps whatever default WndUICfg gives it.
        /// </summary>
        public static string DailyShopNode_DailyOldShop_DailyOldShopClose = "DailyShopNode_DailyOldShop_DailyOldShopClose";
        /// <summary>
        /// TOOLTIP at Order 86 with TouchMaskName Canvas1 and TouchEmptyClose, tied on Order with
        /// ItemOptionalUI and EquipmentRankDownResult.
        /// </summary>
        public static string ChooseItemUI = "ChooseItemUI"; // 挑选道具界面
        /// <summary>
        /// Order 88 with NoTouchMask; OrderEffectMenu is kept at this value plus one, so changing
        /// either number means changing the other. Example: 88 + 1 = 89.
        /// </summary>
        public static string CommonGetItemAniUI = "CommonGetItemAniUI";//获取道具过程界面
        /// <summary>
        /// TOOLTIP at Order 40 with TouchEmptyClose, the same settings as ShopDrawTips.
        /// </summary>
        public static string DrawRateUI = "DrawRateUI";
        /// <summary>
        /// TOOLTIP at Order 85, tied with PreWarTips and BuyDiamondsTipsUI.
        /// </summary>
        public static string ItemDescUI = "ItemDescUI";
        /// <summary>
        /// Order 86, one above ItemDescUI's 85, in the same ItemDescUI folder.
        /// </summary>
        public static string ItemOptionalUI = "ItemOptionalUI";
        /// <summary>
        /// TOOLTIP at Order 85 with TouchEmptyClose.
        /// </summary>
        public static string BuyDiamondsTipsUI = "BuyDiamondsTipsUI";
        /// <summary>
        /// NoTouchMask, TOOLTIP, Order 35, TouchEmptyClose false; DrawTenBoxUI uses the same Order
        /// but turns TouchEmptyClose on.
        /// </summary>
        public static string DrawOnceBoxUI = "DrawOnceBoxUI";
        /// <summary>
        /// Order -1000 with NoTouchMask and TouchEmptyClose false, unlike DrawOnceBoxUI which uses
        /// Order 35.
        /// </summary>
        public static string DrawOnceChipUI = "DrawOnceChipUI";
        /// <summary>
        /// Loaded from Shop/UpPool rather than Shop, at Order -1000 with NoTouchMask and
        /// TouchEmptyClose false.
        /// </summary>
        public static string DrawRobotUI = "DrawRobotUI";
        /// <summary>
        /// Order 35 with NoTouchMask and TouchEmptyClose true.
        /// </summary>
        public static string DrawTenBoxUI = "DrawTenBoxUI";
        /// <summary>
        /// TOOLTIP at Order 40 with TouchEmptyClose.
        /// </summary>
        public static string ShopDrawTips = "ShopDrawTips";//抽取提示
        /// <summary>
        /// TOOLTIP at Order 70 with TouchEmptyClose, the same as ItemPurchase.
        /// </summary>
        public static string CurrencyExchangeUI = "CurrencyExchangeUI";//货币兑换
        /// <summary>
        /// The key is "ItemPurchaseUI" while the field drops the suffix; Order 70 like
        /// CurrencyExchangeUI.
        /// </summary>
        public static string ItemPurchase = "ItemPurchaseUI";//物品购买
        /// <summary>
        /// TOOLTIP at Order -1000 with TouchEmptyClose false and NoTouchMask explicitly false;
        /// InfoWeaponUI is configured identically.
        /// </summary>
        public static string LvLinkWeaponUI = "LvLinkWeaponUI";
        /// <summary>
        /// Same settings as LvLinkWeaponUI, loaded from the Weapon folder.
        /// </summary>
        public static string InfoWeaponUI = "InfoWeaponUI";
        /// <summary>
        /// The key spells "RankUP" with a capital P while WeaponRankUpResultUI uses "Up"; keys are
        /// compared case-sensitively, so each must be referred to by its own field. Order 47,
        /// TOOLTIP.
        /// </summary>
        public static string WeaponRankUPUI = "WeaponRankUPUI";
        /// <summary>
        /// TOOLTIP at Order 95, tied with EquipmentRankDown.
        /// </summary>
        public static string WeaponResetUI = "WeaponResetUI";
        /// <summary>
        /// Order -1000 with TouchMaskName Canvas1 and no UILevel.
        /// </summary>
        public static string WeaponRankUpResultUI = "WeaponRankUpResultUI";
        /// <summary>
        /// Loaded from the Activity folder at Order -1000 with TouchMaskName Canvas1.
        /// </summary>
        public static string FirstChargeGiftUI = "FirstChargeGiftUI";//首冲界面
        /// <summary>
        /// Its prefab file is BattlePassReward, without the UI suffix; Order -1000 with Canvas1.
        /// </summary>
        public static string BattlePassRewardUI = "BattlePassRewardUI";
        /// <summary>
        /// TOOLTIP at Order 47 with TouchEmptyClose, tied with WeaponRankUPUI.
        /// </summary>
        public static string WeaponRankUpGiftUI = "WeaponRankUpGiftUI";
        /// <summary>
        /// NoTouchMask, PlaneDistance 10, Canvas1, Order 120.
        /// </summary>
        public static string NewGuidUI = "NewGuidUI";
        /// <summary>
        /// Order 120 and PlaneDistance 10 like the other Guid entries, but NoTouchMask is false
        /// here.
        /// </summary>
        public static string BattleExpGuid = "BattleExpGuid";
        /// <summary>
        /// Same settings as NewGuidUI: NoTouchMask, PlaneDistance 10, Order 120.
        /// </summary>
        public static string BattleControlGuid = "BattleControlGuid";
        /// <summary>
        /// Keep, NoTouchMask and UnRespondEscape with PlaneDistance 30 at Order 100 on level
        /// NORMAL.
        /// </summary>
        public static string RewardEffectUi = "RewardEffectUi";
        /// <summary>
        /// TOOLTIP with PlaneDistance 100 at Order -1000 and TouchEmptyClose false.
        /// </summary>
        public static string ChallengeUI = "ChallengeUI";
        /// <summary>
        /// Sets UILevel to the literal 3 instead of a WndAttribute member, at Order 41 with
        /// PlaneDistance 97 and TouchMaskName Canvas.
        /// </summary>
        public static string ChallengeDetailUI = "ChallengeDetailUI";

        //装备
        public static string EquipmentUI = "EquipmentUI";
        /// <summary>
        /// TOOLTIP at Order 36, PlaneDistance 97 and TouchMaskName "Canvas" (not Canvas1).
        /// </summary>
        public static string EquipmentDetailUI = "EquipmentDetailUI";
        /// <summary>
        /// Order -1000 with PlaneDistance 97 and TouchMaskName Canvas1, and no UILevel.
        /// </summary>
        public static string EquipmentUpgradeUI = "EquipmentUpgradeUI";
        /// <summary>
        /// The key carries a UI suffix the field lacks; Order -1000 with UnRespondEscape and
        /// TouchEmptyClose false.
        /// </summary>
        public static string EquipmentFuse = "EquipmentFuseUI";
        /// <summary>
        /// Key "EquipmentFuseResultUI"; Order -1000 with Canvas1 and TouchEmptyClose.
        /// </summary>
        public static string EquipmentFuseResult = "EquipmentFuseResultUI";
        /// <summary>
        /// Same settings as EquipmentFuseResult, loaded from EquipmentFuseResultMultiUI.
        /// </summary>
        public static string EquipmentFuseResultMulti = "EquipmentFuseResultMultiUI";
        /// <summary>
        /// TOOLTIP at Order 95 with PlaneDistance 60 and TouchMaskName "mask" in lower case, which
        /// is a different string from PassRewardsUI's "Mask".
        /// </summary>
        public static string EquipmentRankDown = "EquipmentRankDown";
        /// <summary>
        /// TOOLTIP at Order 86 with TouchEmptyClose.
        /// </summary>
        public static string EquipmentRankDownResult = "EquipmentRankDownResultUI";
        /// <summary>
        /// TOOLTIP at Order 47 with TouchEmptyClose.
        /// </summary>
        public static string EquipmentChange = "EquipmentChangeUI";
        /// <summary>
        /// TOOLTIP at Order -1000 with TouchEmptyClose false, loaded from the Activity folder.
        /// </summary>
        public static string OfflineEarnings = "OfflineEarnings";//收获界面
        /// <summary>
        /// Order -1000 with TouchMaskName Canvas1 and TouchEmptyClose.
        /// </summary>
        public static string WeaponPayUI = "WeaponPayUI";

        //机器人
        public static string RobotDetailUI = "RobotDetailUI";//机器人详情界面
        /// <summary>
        /// The key is "ItemRobotDetailUI", not the field name; its entry matches RobotDetailUI
        /// except for the prefab (Order 36, PlaneDistance 70, Canvas1).
        /// </summary>
        public static string RobotDetailUIForPreview = "ItemRobotDetailUI";//预览机器人详情界面

        /// <summary>
        /// TOOLTIP at Order 57 with PlaneDistance 50 and TouchEmptyClose; NoTouchMask is not set,
        /// so the WndUICfg default applies.
        /// </summary>
        public static string RobotReplaceUI = "RobotReplaceUI";//机器人替换界面
        /// <summary>
        /// const, so the value is compiled into any code that uses it and it can appear in switch
        /// cases; its prefab file adds a UI suffix the key lacks.
        /// </summary>
        public const string RobotRankUpResult = "RobotRankUpResult";
        /// <summary>
        /// const with the key "RobotSkillTipUI"; Order 57, tied with RobotReplaceUI.
        /// </summary>
        public const string RobotSkillTips = "RobotSkillTipUI";
        /// <summary>
        /// const whose key is "RobotSkillPopUp"; the prefab lives in the Battle folder, not Robot,
        /// at Order 50 with NoTouchMask and UnRespondEscape.
        /// </summary>
        public const string RobotCiTiaoPop = "RobotSkillPopUp";
        /// <summary>
        /// TOOLTIP at Order 50 with UnRespondEscape and TouchEmptyClose false, loaded from the
        /// Battle folder.
        /// </summary>
        public static string CitiaoUnlock = "CitiaoUnlock";
        /// <summary>
        /// Order -1000 with TouchEmptyClose and no TouchMaskName.
        /// </summary>
        public static string MonthCardUi = "MonthCardUi";//月卡
        /// <summary>
        /// The key starts with a lower-case p; Dictionary&lt;string, …&gt; here uses the default
        /// case-sensitive comparer, so a lookup with "PiggyBankUI" would miss. Order 81,
        /// PlaneDistance 97, TouchMaskName Canvas.
        /// </summary>
        public static string PiggyBankUI = "piggyBankUI"; // 存钱罐界面

        /// <summary>
        /// TOOLTIP at Order -1000 with Canvas1 and TouchEmptyClose.
        /// </summary>
        public static string SevenDailyQuestsUI = "SevenDailyQuestsUI";//七日任务
        /// <summary>
        /// Order 42 with TouchEmptyClose and no UILevel.
        /// </summary>
        public static string BagUI = "BagUI";
        /// <summary>
        /// NoTouchMask, TOOLTIP, Order 40, TouchEmptyClose false.
        /// </summary>
        public static string FallRewardsUI = "FallRewardsUI";
        //通行证
        public static string PassRewardsUI = "passRewardsUI";
        /// <summary>
        /// Order 49 with NoTouchMask and UnRespondEscape, the same as GroupWarning.
        /// </summary>
        public static string EliteWarning = "EliteWarning";//精英怪警告界面
        /// <summary>
        /// Same settings as EliteWarning, loaded from the Battle folder.
        /// </summary>
        public static string GroupWarning = "GroupWarning";//锁怪警告界面
        //系统奖池活动
        public static string LotteryEventUI = "LotteryEventUI";
        /// <summary>
        /// Order -1000, Canvas1 and TouchEmptyClose, matching GetNewRobotUI and GetNewHeroUI.
        /// </summary>
        public static string GetNewWPUI = "GetNewWPUI";
        /// <summary>
        /// Same settings as GetNewWPUI.
        /// </summary>
        public static string GetNewRobotUI = "GetNewRobotUI";
        /// <summary>
        /// Same settings as GetNewWPUI.
        /// </summary>
        public static string GetNewHeroUI = "GetNewHeroUI";
        /// <summary>
        /// UnLoadRes and TouchEmptyClose at Order 62, tied with GiftCodeUI in the same GameConfig
        /// folder.
        /// </summary>
        public static string LanguageUI = "LanguageUI";//语言切换界面
        public static string VersionRewardUI = "VersionRewardUI";
        /// <summary>
        /// Order -1000 with Canvas1 and TouchEmptyClose, loaded from the BattlePass folder.
        /// </summary>
        public static string BattlePassCycleReward = "BattlePassCycleReward";
        /// <summary>
        /// TOOLTIP at Order -1000 with PlaneDistance 96 and TouchEmptyClose false.
        /// </summary>
        public static string HeroUI = "HeroUI";
        /// <summary>
        /// Loaded from the HeroDraw folder rather than Hero; TOOLTIP at Order -1000 with Canvas1.
        /// </summary>
        public static string HeroDetailUI = "HeroDetailUI";
        //for camp
        public static string CampsiteUI = "CampsiteUI";
        /// <summary>
        /// TOOLTIP at Order -1000 with TouchMaskName Canvas and TouchEmptyClose.
        /// </summary>
        public static string CampUpgradeUI = "CampUpgradeUI";
        /// <summary>
        /// UnLoadRes at Order 59, three below CampInfoMain and CampInfoB.
        /// </summary>
        public static string CampUpgradeOver = "CampUpgradeOver";
        /// <summary>
        /// UnLoadRes at Order 62, tied with CampInfoB and CampUpgradePromptlyUI.
        /// </summary>
        public static string CampInfoMain = "CampInfoMain";
        /// <summary>
        /// Same settings as CampInfoMain.
        /// </summary>
        public static string CampInfoB = "CampInfoB";
        /// <summary>
        /// TOOLTIP at Order -1000 with Canvas1; no touch flags are set.
        /// </summary>
        public static string CampSkillUI = "CampSkillUI";
        /// <summary>
        /// TOOLTIP at Order -1000 with TouchMaskName Canvas and TouchEmptyClose.
        /// </summary>
        public static string CampUpgraderesultUI = "CampUpgraderesultUI";
        /// <summary>
        /// UnLoadRes at Order 62 with TouchEmptyClose.
        /// </summary>
        public static string CampUpgradePromptlyUI = "CampUpgradePromptlyUI";
        /// <summary>
        /// Loaded from the Weapon folder despite its place among the camp keys; TOOLTIP at Order
        /// 47.
        /// </summary>
        public static string ChipExchange = "ChipExchange";
        /// <summary>
        /// UnLoadRes and TOOLTIP at Order -1000 with Canvas1 and TouchEmptyClose.
        /// </summary>
        public static string CampResUI = "CampResUI";

        /// <summary>
        /// Order -1000 with Canvas1 and TouchEmptyClose, the same as QuestChangeUI.
        /// </summary>
        public static string PurchaseGiftUI = "PurchaseGiftUI";
        /// <summary>
        /// Same settings as PurchaseGiftUI.
        /// </summary>
        public static string QuestChangeUI = "QuestChangeUI";
        /// <summary>
        /// Order -1000 with TouchEmptyClose and no TouchMaskName, like LuckTurntableUI.
        /// </summary>
        public static string FlyingChessUI = "FlyingChessUI";
        /// <summary>
        /// Same settings as FlyingChessUI.
        /// </summary>
        public static string LuckTurntableUI = "LuckTurntableUI";
        /// <summary>
        /// Loaded from the PvpUI folder; TOOLTIP at Order 66.
        /// </summary>
        public static string ChangeNameUI = "ChangeNameUI";

        //pvp
        public static string TDPvpRankUI = "TDPvpRankUI";
        /// <summary>
        /// TOOLTIP at Order 65 with TouchEmptyClose, tied with TdDetailsUI.
        /// </summary>
        public static string TDRankRewardsUI = "TDRankRewardsUI";
        /// <summary>
        /// The key is mixed-case "Td" while the other PvP keys use "TD"; Order 65, TOOLTIP.
        /// </summary>
        public static string TdDetailsUI = "TdDetailsUI";
        /// <summary>
        /// Order -1000 with PlaneDistance 90 and Canvas1, matching TDPvpRankUI.
        /// </summary>
        public static string TDRankSettlement = "TDRankSettlement";
        /// <summary>
        /// Order 47 with UnRespondEscape and TouchEmptyClose, the same as TDBattleSettlement.
        /// </summary>
        public static string TDSettlementRankUp = "TDSettlementRankUp";
        /// <summary>
        /// Same settings as TDSettlementRankUp.
        /// </summary>
        public static string TDBattleSettlement = "TDBattleSettlement";
        /// <summary>
        /// TOOLTIP at Order 68, the highest Order among the PvP panels.
        /// </summary>
        public static string TDNewSeason = "TDNewSeason";

        /// <summary>
        /// NoTouchMask, TOOLTIP, Order 150 and TouchEmptyClose false; it ties on Order with
        /// ConfirmNetUI.
        /// </summary>
        public static string NetWorkingUI = "NetWorkingUI";
        /// <summary>
        /// Order -1000 with Canvas1 and TouchEmptyClose.
        /// </summary>
        public static string FirstChargeUpgradeGiftUI = "FirstChargeUpgradeGiftUI";//首冲升级礼包

        //充值福利
        public static string RechargeWelfareUI = "RechargeWelfareUI";

        /// <summary>
        /// NoTouchMask, TOOLTIP, Order -1000, TouchEmptyClose false.
        /// </summary>
        public static string DrawEquipResultUI = "DrawEquipResultUI";//装备抽取结果2连抽
        /// <summary>
        /// The key is "DrawWeaponResultChipUI" while the prefab file is DrawWeaponChipResultUI,
        /// with the words in another order; lookups must go through this field.
        /// </summary>
        public static string DrawWeaponChipResultUI = "DrawWeaponResultChipUI";//武器碎片抽取卡池结果

        /// <summary>
        /// Keys are the field values read when the initializer runs; reassigning a static key field
        /// later leaves the stored key unchanged, so lookups with the new value miss. Two fields
        /// holding the same string would make the initializer throw ArgumentException. Order -1000
        /// is shared by many entries, and equal Orders (for example 47, 50 or 200) leave their
        /// placement to other code. CommonUI's entry runs at Order 35 with NoTouchMask on level
        /// NORMAL. TouchMaskName values seen here are Canvas1, Canvas, mask and Mask.
        /// </summary>
        public static Dictionary<string, WndUICfg> gUIInfo = new Dictionary<string, WndUICfg>()
		{
            {CommonUI,new WndUICfg()
            {
                ResPath="PrefabsN/UI/Main/CommonUI",
                NoTouchMask=true,
                UILevel=WndAttribute.NORMAL,
                AddRoot=true,
                Order = 35,
            }},
            {MainUI,new WndUICfg()
            {
                ResPath="PrefabsN/UI/Main/NMainUi",
                AddRoot=true,
                UILevel=WndAttribute.NORMAL,
                Order=-1000,
                TouchMaskName="Canvas1",
            }},
            {ShopUI,new WndUICfg()   //商店界面
            {
                ResPath="PrefabsN/UI/Shop/ShopUI",
                UILevel=WndAttribute.NORMAL,
                AddRoot=true,
                UnRespondEscape=true,
                Order=30,
                PlaneDistance = 100
            }},
            {WeaponUI,new WndUICfg()
            {
                ResPath="PrefabsN/UI/Weapon/WeaponUI",
                UILevel=WndAttribute.NORMAL,
                AddRoot=true,
                UnRespondEscape=true,
                Order=-1000,
                TouchEmptyClose=false,
            }},
            {LogoUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Logo/LogoUi",
                AddRoot=true,
                UnRespondEscape=true,
                Order=100,
            }},
            {LoggingIn,new WndUICfg()
            {
                ResPath="PrefabsN/UI/Resident/LoggingIn",
                AddRoot=true,
                UnRespondEscape=true,
                Order=110,
            }},
            {LoginUI,new WndUICfg()
            {
                ResPath="PrefabsN/UI/Resident/LoginUI",
                AddRoot=true,
                UnRespondEscape=true,
                Order=100,
            }},
            {LoadingUI,new WndUICfg()
            {
                ResPath="PrefabsN/UI/Resident/LoadingUI",
                AddRoot=true,
                UnRespondEscape=true,
                Order=110,
            }},
            {RewardEffectUi, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Resident/RewardEffectUi",
                UILevel=WndAttribute.NORMAL,
                Keep=true,
                NoTouchMask=true,
                UnRespondEscape=true,
                PlaneDistance=30,
                AddRoot=true,
                Order=100,
            }},
            {ConfirmCommonUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Common/ConfirmCommonUI",
                AddRoot=true,
                PlaneDistance = 5,
                UnRespondEscape=true,
                Order=60,
            }},
            {TimeErrorUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Common/TimeErrorUI",
                AddRoot=true,
                PlaneDistance = 5,
                UnRespondEscape=true,
                Order=130,
            }},
                //通信权限问题
                {ConfirmNetUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/DataTips/ConfirmNetUI",
                AddRoot=true,
                    Keep=true,
                    PlaneDistance = 5,
                UnRespondEscape=true,
                Order=150,
            }},
                {SyncDataFailedUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/DataTips/SyncDataFailedUI",
                AddRoot=true,
                    Keep=true,
                    PlaneDistance = 5,
                UnRespondEscape=true,
                Order=149,
            }},
                {UpAppUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/DataTips/UpAppUI",
                AddRoot=true,
                    Keep=true,
                    PlaneDistance = 5,
                UnRespondEscape=true,
                Order=200,
            }},
                {DataError, new WndUICfg()
            {
                ResPath="PrefabsN/UI/DataTips/DataError",
                AddRoot=true,
                Keep=true,
                PlaneDistance = 5,
                UnRespondEscape=true,
                Order=200,
            }},
            {LvLinkWeaponUI, new WndUICfg()//武器提升
            {
                ResPath="PrefabsN/UI/Weapon/LvLinkWeaponUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=-1000,
                TouchEmptyClose=false,
            }},
            {InfoWeaponUI, new WndUICfg()//武器信息
            {
                ResPath="PrefabsN/UI/Weapon/InfoWeaponUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=-1000,
                TouchEmptyClose=false,
            }},
            {BattleUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Battle/BattleUI",
                AddRoot=true,
                UnRespondEscape=true,
                Order=-1000,
                NoTouchMask=true
            }},
            {BeHitted, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Battle/BeHitted",
                AddRoot=true,
                UnRespondEscape=true,
                Order=-1000,
                NoTouchMask=true
            }},
            {BattleGuideUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Battle/BattleGuideUI",
                AddRoot=true,
                UnRespondEscape=true,
                PlaneDistance=90,
                Order=-1000,
                NoTouchMask=true
            }},
            {BattlePause, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Battle/BattlePause",
                AddRoot=true,
                UnRespondEscape=true,
                Order=50
            }},
            {FightRespawn, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Battle/FightRespawn",
                AddRoot=true,
                UnRespondEscape=true,
                Order=52,
            }},
            {FightTryExpRobot, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Battle/FightTryExpRobot",
                AddRoot=true,
                UnRespondEscape=true,
                Order=49,
                TouchMaskName="Canvas1"
            }},
            {BossWarning, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Battle/BossWarning",
                AddRoot=true,
                UnRespondEscape=true,
                Order=-1000,
            }},
            {BattleLose, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Battle/BattleLose",
                AddRoot=true,
                UnRespondEscape=true,
                TouchEmptyClose=true,
                Order=47,
            }},
            {BattleWin, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Battle/BattleWin",
                AddRoot=true,
                UnRespondEscape=true,
                TouchEmptyClose=true,
                Order=47,
            }},
            {BattleResult, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Battle/BattleResult",
                AddRoot=true,
                UnRespondEscape=true,
                TouchEmptyClose=false,
                Order=50,
            }},
            {BattleBuff, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Battle/BattleBuffUI",
                AddRoot=true,
                UnRespondEscape=true,
                Order=50,
            }},
            {BattleBossBuff, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Battle/BattleBuff_bossUI",
                AddRoot=true,
                UnRespondEscape=true,
                Order=50,
            }},
            {EliteWarning, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Battle/EliteWarning",
                AddRoot=true,
                NoTouchMask=true,
                UnRespondEscape=true,
                Order=49,
            }},
            {GroupWarning, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Battle/GroupWarning",
                AddRoot=true,
                NoTouchMask=true,
                UnRespondEscape=true,
                Order=49,
            }},
            {PreWarTips, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Battle/PrewarTipsUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=85,
                TouchEmptyClose=true,
            }},

            {DebugUI, new WndUICfg()//debug
            {
                ResPath="PrefabsN/UI/Main/DebugUI",
                NoTouchMask=true,//为了可以点击debug窗体以外的地方打开debug界面
                UILevel=WndAttribute.NORMAL,
                AddRoot=true,
                Order=90,
                TouchEmptyClose=true,
            }},
            {GameConfigUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/GameConfig/GameConfigUI",
                UnLoadRes=true,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=60,
            }},//游戏设置界面

            {GiftCodeUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/GameConfig/GiftCodeUI",
                UnLoadRes=true,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=62,
            }},
            {SignInUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/SignIn/SignInUI",
                UnLoadRes=true,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=40,
                TouchMaskName="Canvas1"
            }},

            {CommonGetItemUI, new WndUICfg()//通用获取道具展示界面
            {
                ResPath="PrefabsN/UI/CommonGetItemUI/CommonGetItemUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=-1000,
                TouchMaskName="Canvas1",
                TouchEmptyClose=true,
            }},
            {CommonGetItemUI_CommonGetItemUI_Tips_itemOpen, new WndUICfg()
            {
                ResPath="PrefabsN/UI/CommonGetItemUI/CommonGetItemUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=-1000,
                TouchMaskName="Canvas1",
                TouchEmptyClose=true,
            }},
            {DailyShopNode_DailyOldShop_DailyOldShopOpen, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Shop/DailyShopNode_DailyOldShop_DailyOldShopOpen",
            }},
            {DailyShopNode_DailyOldShop_DailyOldShopClose, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Shop/DailyShopNode_DailyOldShop_DailyOldShopClose",
            }},
            {ChooseItemUI, new WndUICfg()//挑选道具界面
            {
                ResPath="PrefabsN/UI/Common/ChooseItemUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=86,
                TouchMaskName="Canvas1",
                TouchEmptyClose=true,
            }},
            {CommonGetItemAniUI, new WndUICfg()//通用获取道具展示界面
            {
                ResPath="PrefabsN/UI/CommonGetItemUI/CommonGetItemAniUI",
                NoTouchMask=true,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=88,
                TouchEmptyClose=true,
            }},
            {DailyQuestsUI, new WndUICfg()//每日任务
            {
                ResPath="PrefabsN/UI/DailyQuestsUI/DailyQuestsUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=40,
                TouchEmptyClose=true,
            }},

            {MailUI, new WndUICfg()//邮件
            {
                ResPath="PrefabsN/UI/Mail/MailUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=40,
                TouchEmptyClose=true,
            }},

            {MailUIDetails, new WndUICfg()//邮件详细
            {
                ResPath="PrefabsN/UI/Mail/MailUIDetails",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=42,
                TouchEmptyClose=true,
            }},

            {HeroDrawUI, new WndUICfg()//英雄召唤界面
            {
                ResPath="PrefabsN/UI/HeroDraw/HeroDrawUI",
                NoTouchMask=true,
                TouchEmptyClose=false,
                AddRoot=true,
                Order=-1000,
                UILevel=WndAttribute.TOOLTIP,
            }},
            {HeroDrawQuestUI, new WndUICfg()//英雄召唤界面
            {
                ResPath="PrefabsN/UI/HeroDraw/HeroDrawQuestUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=65,
                UILevel=WndAttribute.TOOLTIP,
            }},
            {GetEnergyUI, new WndUICfg()//能量获取界面
            {
                ResPath="PrefabsN/UI/GetEnergyUI/GetEnergyUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=65,
                UILevel=WndAttribute.TOOLTIP,
            }},
            {EquipUpPoolTipsUI, new WndUICfg()//装备UP池子
            {
                ResPath="PrefabsN/UI/Shop/UpPool/EquipUpPoolTipsUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=35,
                UILevel=WndAttribute.TOOLTIP,
            }},
            {RobotUpPoolTipsUI, new WndUICfg()//机器人UP池子
            {
                ResPath="PrefabsN/UI/Shop/UpPool/RobotUpPoolTipsUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=35,
                UILevel=WndAttribute.TOOLTIP,
            }},
            {FallRewardsUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/FallRewardsUI/FallRewardsUI",
                NoTouchMask=true,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=40,
                TouchEmptyClose=false,
            }},
            {DailyPackUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/DailyPackUI/DailyPackUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=40,
                PlaneDistance = 100,
                TouchEmptyClose=true,
            }},
            {DailyPackTip, new WndUICfg()
            {
                ResPath="PrefabsN/UI/DailyPackUI/DailyPackTip",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=43,
                PlaneDistance = 100,
                TouchEmptyClose=true,
            }},
            {TurnTableUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/DailyPackUI/TurnTableUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                TouchMaskName="Canvas1"
            }},
            {ItemDescUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/ItemDescUI/ItemDescUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=85,
                TouchEmptyClose=true,
            }},
            {ItemOptionalUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/ItemDescUI/ItemOptionalUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=86,
                TouchEmptyClose=true,
            }},
            {BuyDiamondsTipsUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/BuyDiamondsTipsUI/BuyDiamondsTipsUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=85,
                TouchEmptyClose=true,
            }},
            {DrawOnceBoxUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Shop/DrawOnceBoxUI",
                NoTouchMask=true,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=35,
                TouchEmptyClose=false,
            }},
            {DrawOnceChipUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Shop/DrawOnceChipUI",
                NoTouchMask=true,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=-1000,
                TouchEmptyClose=false,
            }},
            {DrawRobotUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Shop/UpPool/DrawRobotUI",
                NoTouchMask=true,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=-1000,
                TouchEmptyClose=false,
            }},
            {DrawTenBoxUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Shop/DrawTenBoxUI",
                NoTouchMask=true,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=35,
                TouchEmptyClose=true,
            }},
            {ShopDrawTips, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Shop/ShopDrawTips",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=40,
                TouchEmptyClose=true,
            }},
            {DrawRateUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Shop/DrawRateUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=40,
                TouchEmptyClose=true,
            }},
            {CurrencyExchangeUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Common/CurrencyExchangeUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=70,
                TouchEmptyClose=true,
            }},
            {ItemPurchase, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Common/ItemPurchaseUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=70,
                TouchEmptyClose=true,
            }},
            {GameRatingUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Common/GameRatingUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=90,
                TouchEmptyClose=true,
            }},
            {WeaponRankUPUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Weapon/WeaponRankUPUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=47,
                TouchEmptyClose=true,
            }},
            {WeaponResetUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Weapon/WeaponResetUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=95,
                TouchEmptyClose=true,
            }},
            {WeaponRankUpResultUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Weapon/WeaponRankUpResultUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                TouchMaskName="Canvas1"
            }},
            {WeaponRankUpGiftUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Weapon/WeaponRankUpGiftUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=47,
                TouchEmptyClose=true,
            }},
            {UnlockSystemUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Guid/UnlockSystemUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=100,
                TouchEmptyClose=true,
            }},
            {FirstChargeGiftUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Activity/FirstChargeGiftUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                TouchMaskName="Canvas1"
            }},
            {BagUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Bag/BagUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=42,
            }},
            {WeaponPayUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Weapon/WeaponPayUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                
                TouchMaskName="Canvas1"
            }},
            {BattlePassRewardUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/BattlePass/BattlePassReward",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                
                TouchMaskName="Canvas1"
            }},
            {OfflineEarnings, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Activity/OfflineEarnings",
                TouchEmptyClose=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=-1000
            }},
            {NewGuidUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Guid/NewGuidUI",
                NoTouchMask=true,
                AddRoot=true,
                PlaneDistance=10,
                TouchMaskName="Canvas1",
                Order = 120,
                
            }},
            {BattleExpGuid, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Guid/BattleExpGuid",
                NoTouchMask=false,
                AddRoot=true,
                PlaneDistance = 10,
                TouchMaskName="Canvas1",
                Order = 120,
                
            }},
            {BattleControlGuid, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Guid/BattleControlGuid",
                NoTouchMask=true,
                AddRoot=true,
                PlaneDistance=10,
                TouchMaskName="Canvas1",
                Order = 120,
            }},
            {EquipmentUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Equip/EquipmentUI",
                AddRoot=true,
                UnRespondEscape=true,
                Order=-1000,
                TouchEmptyClose=false,
            }},
            {EquipmentDetailUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Equip/EquipmentDetailUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=36,
                TouchEmptyClose=true,
                PlaneDistance=97,
                TouchMaskName = "Canvas",
            }},
            {EquipmentUpgradeUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Equip/EquipmentUpgradeUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                PlaneDistance=97,
                TouchMaskName = "Canvas1",
            }},
            {EquipmentFuse, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Equip/EquipmentFuseUI",
                AddRoot=true,
                UnRespondEscape=true,
                Order=-1000,
                TouchEmptyClose=false,
            }},
            {EquipmentRankDown, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Equip/EquipmentRankDown",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=95,
                TouchEmptyClose=true,
                PlaneDistance=60,
                TouchMaskName = "mask",
            }},
            {EquipmentRankDownResult, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Equip/EquipmentRankDownResultUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=86,
                TouchEmptyClose=true,
            }},
            {EquipmentFuseResult, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Equip/EquipmentFuseResultUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                TouchMaskName = "Canvas1",
            }},
            {EquipmentFuseResultMulti, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Equip/EquipmentFuseResultMultiUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                TouchMaskName = "Canvas1",

            }},
            {EquipmentChange, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Equip/EquipmentChangeUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=47,
                TouchEmptyClose=true,
            }},
            {RobotDetailUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Robot/RobotDetailUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=36,
                TouchEmptyClose=true,
                PlaneDistance=70,
                TouchMaskName="Canvas1"
            }},
            {RobotDetailUIForPreview, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Robot/ItemRobotDetailUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=36,
                TouchEmptyClose=true,
                PlaneDistance=70,
                TouchMaskName="Canvas1"
            }},
            {RobotReplaceUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Robot/RobotReplaceUI",
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=57,
                TouchEmptyClose=true,
                PlaneDistance=50,
            }},
            {RobotRankUpResult, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Robot/RobotRankUpResultUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                TouchMaskName="Canvas1",
            }},
            {RobotSkillTips, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Robot/RobotSkillTipUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=57,
            }},
                {RobotCiTiaoPop, new WndUICfg()
                {
                    ResPath="PrefabsN/UI/Battle/RobotSkillPopUp",
                    NoTouchMask=true,
                    UILevel=WndAttribute.TOOLTIP,
                    TouchEmptyClose=false,
                    AddRoot=true,
                    UnRespondEscape=true,
                    Order=50,
                }},
            {PiggyBankUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/PigBank/PiggyBankUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=81,
                TouchEmptyClose=true,
                PlaneDistance=97,
                TouchMaskName="Canvas"
            }},
            {MonthCardUi, new WndUICfg()
            {
                ResPath="PrefabsN/UI/MonthCard/MonthCardUi",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                
            }},
            {CitiaoUnlock, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Battle/CitiaoUnlock",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                TouchEmptyClose=false,
                AddRoot=true,
                UnRespondEscape=true,
                Order=50,
            }},
            {ChallengeUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Challenge/ChallengeUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                PlaneDistance = 100,
                Order=-1000,
                TouchEmptyClose=false,
            }},
            {ChallengeDetailUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Challenge/ChallengeDetailUI",
                UILevel=3,
                AddRoot=true,
                Order=41,
                TouchEmptyClose=true,
                PlaneDistance=97,
                TouchMaskName = "Canvas",
            }},
            {SevenDailyQuestsUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Activity/SevenDailyQuestsUI",
                NoTouchMask=false,
                TouchMaskName="Canvas1",
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=-1000,
                TouchEmptyClose=true,
            }},
            {PassRewardsUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/PassRewardsUI/PassRewardsUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=80,
                TouchEmptyClose=true,
                TouchMaskName="Mask"
            }},
            {LotteryEventUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/LotteryEventUI/LotteryEventUI",
                NoTouchMask=false,
                TouchEmptyClose=false,
                AddRoot=true,
                Order=-1000,
                UILevel=WndAttribute.TOOLTIP,
            }},
            {GetNewWPUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/GetNew/GetNewWPUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                TouchMaskName="Canvas1"
            }},
            {GetNewRobotUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/GetNew/GetNewRobotUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                TouchMaskName="Canvas1"
            }},
            {GetNewHeroUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/GetNew/GetNewHeroUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                TouchMaskName="Canvas1"
            }},
            {LanguageUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/GameConfig/LanguageUI",
                UnLoadRes=true,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=62,
            }},//语言切换
            {BattlePassCycleReward, new WndUICfg()
            {
                ResPath="PrefabsN/UI/BattlePass/BattlePassCycleReward",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                TouchMaskName="Canvas1"
            }},
            {HeroUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Hero/HeroUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=-1000,
                TouchEmptyClose=false,
                PlaneDistance=96
            }},
            {HeroDetailUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/HeroDraw/HeroDetailUI",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=-1000,
                TouchEmptyClose=true,
                TouchMaskName = "Canvas1",
            }},
            {CampsiteUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Campsite/CampsiteUI",
                AddRoot = true,
                UILevel = WndAttribute.NORMAL,
                Order = -1000,
                TouchMaskName="Canvas1"
            }},
            {CampUpgradeUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Campsite/CampUpgradeUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot = true,
                UILevel = WndAttribute.TOOLTIP,
                Order = -1000,
                TouchMaskName="Canvas"
            }},
            {CampUpgradeOver, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Campsite/CampUpgradeOver",
                UnLoadRes=true,
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=59,
            }},
            {CampInfoMain, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Campsite/CampInfoMain",
                UnLoadRes=true,
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=62,
            }},
            {CampInfoB, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Campsite/CampInfoB",
                UnLoadRes=true,
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=62,
            }},
            {CampSkillUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Campsite/CampSkillUI",
                AddRoot = true,
                UILevel = WndAttribute.TOOLTIP,
                Order = -1000,
                TouchMaskName="Canvas1"
            }},
            {CampUpgraderesultUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Campsite/CampUpgraderesultUI",
                AddRoot = true,
                UILevel = WndAttribute.TOOLTIP,
                Order = -1000,
                NoTouchMask=false,
                TouchEmptyClose=true,
                TouchMaskName="Canvas"
            }},
            {CampUpgradePromptlyUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Campsite/CampUpgradePromptlyUI",
                UnLoadRes=true,
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=62,
            }},
            {CampResUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Campsite/CampResUI",
                UnLoadRes=true,
                UILevel=WndAttribute.TOOLTIP,
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                TouchMaskName="Canvas1"
            }},
            {ChipExchange, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Weapon/ChipExchange",
                NoTouchMask=false,
                UILevel=WndAttribute.TOOLTIP,
                AddRoot=true,
                Order=47,
                TouchEmptyClose=true,
            }},
            {PurchaseGiftUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Activity/PurchaseGiftUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                TouchMaskName="Canvas1"
            }},
            {QuestChangeUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Activity/QuestChangeUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                TouchMaskName="Canvas1"
            }},
            {FlyingChessUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Activity/FlyingChessUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000
            }},
            {LuckTurntableUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Activity/LuckTurntableUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000
            }},
            {ChangeNameUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/PvpUI/ChangeNameUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=66,
                UILevel=WndAttribute.TOOLTIP,
            }},
            {TDPvpRankUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/PvpUI/TDPvpRankUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                PlaneDistance = 90,
                TouchMaskName="Canvas1"
            }},
            {TDRankRewardsUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/PvpUI/TDRankRewardsUI",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=65,
                UILevel=WndAttribute.TOOLTIP,
            }},
              {TdDetailsUI, new WndUICfg()
                {
                    ResPath="PrefabsN/UI/PvpUI/TdDetailsUI",
                    NoTouchMask=false,
                    TouchEmptyClose=true,
                    AddRoot=true,
                    Order=65,
                    UILevel=WndAttribute.TOOLTIP,
              }},
            {TDRankSettlement, new WndUICfg()
              {
                ResPath="PrefabsN/UI/PvpUI/TDRankSettlement",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=-1000,
                PlaneDistance = 90,
                TouchMaskName="Canvas1"
              }},
            {TDSettlementRankUp, new WndUICfg()
              {
                ResPath="PrefabsN/UI/PvpUI/TDSettlementRankUp",
                AddRoot=true,
                UnRespondEscape=true,
                TouchEmptyClose=true,
                Order=47,
              }},
            {TDBattleSettlement, new WndUICfg()
              {
                ResPath="PrefabsN/UI/PvpUI/TDBattleSettlement",
                AddRoot=true,
                UnRespondEscape=true,
                TouchEmptyClose=true,
                Order=47,
              }},
            {TDNewSeason, new WndUICfg()
              {
                ResPath="PrefabsN/UI/PvpUI/TDNewSeason",
                NoTouchMask=false,
                TouchEmptyClose=true,
                AddRoot=true,
                Order=68,
                UILevel=WndAttribute.TOOLTIP,
              }},
            {NetWorkingUI, new WndUICfg()
            {
                ResPath="PrefabsN/UI/Main/NetWorkingUI",
                NoTouchMask=true,
                TouchEmptyClose=false,
                AddRoot=true,
                UILevel=WndAttribute.TOOLTIP,
                Order=150,
            }},
              {FirstChargeUpgradeGiftUI, new WndUICfg()
                {
                    ResPath="PrefabsN/UI/Activity/FirstChargeUpgradeGiftUI",
                    NoTouchMask=false,
                    TouchEmptyClose=true,
                    AddRoot=true,
                    Order=-1000,
                    TouchMaskName="Canvas1"
                }},{RechargeWelfareUI, new WndUICfg()
                {
                    ResPath="PrefabsN/UI/Activity/RechargeWelfareUI",
                    NoTouchMask=false,
                    TouchEmptyClose=true,
                    AddRoot=true,
                    Order=-1000,
                    TouchMaskName="Canvas1"
                }},
              {DrawEquipResultUI, new WndUICfg()
                {
                    ResPath="PrefabsN/UI/Shop/DrawEquipResultUI",
                    NoTouchMask=true,
                    UILevel=WndAttribute.TOOLTIP,
                    AddRoot=true,
                    Order=-1000,
                    TouchEmptyClose=false,
                }},
              {DrawWeaponChipResultUI, new WndUICfg()
                {
                    ResPath="PrefabsN/UI/Shop/DrawWeaponChipResultUI",
                    NoTouchMask=true,
                    UILevel=WndAttribute.TOOLTIP,
                    AddRoot=true,
                    Order=-1000,
                    TouchEmptyClose=false,
                }},
        };
    }
}
