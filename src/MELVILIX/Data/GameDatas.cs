/*
 * Loads every game configuration table once, in the constructor, through the global resource
 * manager, and exposes each one as a property or field for the rest of the game. After loading,
 * the constructor builds lookup maps that group table rows by a key and mostly sort each group. It
 * also fills the rank ids from the general config, reads one font per language and caches the
 * game-score config. The public methods then read this shared state: tower PvP reward and robot
 * lookups use the grouped maps, language and font lookups use FontMap, and the time formatters
 * take a localized template from the tips table and fill it with zero-padded numbers. The derived
 * maps and FontMap exist only after the constructor finishes, so every lookup assumes a fully
 * constructed instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX.Data
{
    /// <summary>
    /// The public fields declared further down, such as the campsite, tower PvP and recharge tables
    /// and every derived map, can be reassigned by any caller. The table properties can be set only
    /// inside this class, and the get-only ones only in the constructor.
    /// </summary>
    public class GameDatas
    {
        /// <summary>
        /// 新版战斗系列配置表，已替换旧车资源
        /// </summary>
        public DYPass PassDataN { get; private set; }

        /// <summary>
        /// 新版战斗系列奖励配置表，已替换旧车资源
        /// </summary>
        public DYPassRewards PassRewardsDataN { get; private set; }

        /// <summary>
        /// 新版战斗系列挑战配置表，已替换旧车资源
        /// </summary>
        public DYChallenge_Group ChallengeGroup { get; }

        /// <summary>
        /// 新版战斗系列挑战层级配置表，已替换旧车资源
        /// </summary>
        public DYChallenge_Data ChallengeData { get; }

        /// <summary>
        /// 新版英雄配置表，已替换旧车资源
        /// </summary>
        public DYHero HeroDataN { get; private set; }

        /// <summary>
        /// 新版特效配置表，已替换旧车资源
        /// </summary>
        public DYEffectCfg EffectDataN { get; private set; }

        /// <summary>
        /// 新版敌怪弹道配置表，已替换旧车资源
        /// </summary>
        public DYBulletCfg BulletDataN { get; private set; }

        /// <summary>
        /// 新版武器配置表，已替换旧车资源
        /// </summary>
        public DYWeaponCfg WeaponData { get; private set; }

        /// <summary>
        /// 新版波次配置表
        /// </summary>
        public DYWaveCfg WaveN { get; private set; }

        /// <summary>
        /// 新版怪物配置表
        /// </summary>
        public DYMonster MonsterN { get; private set; }

        /// <summary>
        /// 新版怪物技能配置表
        /// </summary>
        public DYAISkillN AISkillN { get; private set; }

        /// <summary>
        /// 新版怪物技能条件
        /// </summary>
        public DYAISkillCondition AISkillConditionN { get; private set; }

        /// <summary>
        /// 新版状态配置表，已替换旧车资源
        /// </summary>
        public DYBuff BuffDataN { get; private set; }

        /// <summary>
        /// 新版词条配置表，已替换旧车资源
        /// </summary>
        public DYCitiao CitiaoDataN { get; private set; }

        /// <summary>
        /// 新版词条组，已替换旧车资源
        /// </summary>
        public DYCitiaoGroup CitiaoGroupDataN { get; private set; }

        /// <summary>
        /// 新版战斗经验，已替换旧车资源
        /// </summary>
        public DYBattleExp BattleExpDataN { get; private set; }

        /// <summary>
        /// 新版属性枚举表，已替换旧车资源
        /// </summary>
        public DYBattleProp BattlePropN { get; private set; }

        /// <summary>
        /// 新版武器等级配置表，已替换旧车资源
        /// </summary>
        public DYWeaponLevel WeaponLevel { get; private set; }

        /// <summary>
        /// 新版物品配置表
        /// </summary>
        public DYItem ItemDataN { get; private set; }

        /// <summary>
        /// 新版提示表，已替换旧车资源
        /// </summary>
        public DYTips TipsData { get; private set; }

        /// <summary>
        /// 新版萌宠表，已替换旧车资源
        /// </summary>
        public DYPetCfg PetDataN { get; private set; }

        /// <summary>
        /// 萌宠技能表，已替换旧车资源
        /// </summary>
        public DYPetSkill PetSkillData { get; }

        /// <summary>
        /// Get-only like PetSkillData, so the constructor is the only place it can be assigned.
        /// </summary>
        public DYPetRank PetRank { get; }

        public DYPetLevel PetLevel { get; }

        /// <summary>
        /// 新版通用配置表表，已替换旧车资源
        /// </summary>
        public DYGeneralConfig GeneralConfigData { get; private set; }

        /// <summary>
        /// 商店-每日商店配置表
        /// </summary>
        public DYShop_DailyShopGroup Shop_DailyShopGroup { get; private set; }

        /// <summary>
        /// 商店-兑换商店
        /// </summary>
        public DYShop_Dailyshop Shop_Dailyshop { get; private set; }

        /// <summary>
        /// 商店-老玩家每日特惠, and the id of the row the daily shop offers.
        /// </summary>
        public DYShop_DailyOld Shop_DailyOld { get; private set; }

        public const int SHOP_DAILY_OLD_ID = 1;

        /// <summary>
        /// 商店-钻石商店
        /// </summary>
        public DYShop_DiamondsSale Shop_DiamondsSale { get; private set; }

        /// <summary>
        /// 商店-金币商店
        /// </summary>
        public DYShop_GoldsSale Shop_GoldsSale { get; private set; }

        /// <summary>
        /// 新版对应关卡掉落表，已替换旧车资源
        /// </summary>
        public DYDrop DropData { get; private set; }

        public DYQuests QuestsData { get; private set; }
        public DYQuestsRewards QuestsRewards { get; private set; }

        /// <summary>
        /// 日常推荐-同刊礼包
        /// </summary>
        public DYFF_DailyPack DailyPack { get; private set; }

        /// <summary>
        /// 日常推荐-武器付费礼包
        /// </summary>
        public DYFF_WeaponPay WeaponPay { get; private set; }

        /// <summary>
        /// 新版兑换码跳转，已替换旧车资源
        /// </summary>
        public DYJumpPage JumpPageData { get; private set; }

        /// <summary>
        /// 活动配表-飞行棋-循环有效范围，已替换旧车资源
        /// </summary>
        public DYEvent_FlyChessCycle FlyChessCycle { get; private set; }

        /// <summary>
        /// 活动配表-飞行棋-物品，已替换旧车资源
        /// </summary>
        public DYEvent_FlyChessItem FlyChessItem { get; private set; }
        /// <summary>
        /// 活动配表-飞行棋-棋盘奖励，已替换旧车资源
        /// </summary>
        public DYEvent_FlyChessRound FlyChessRound { get; private set; }

        /// <summary>
        /// 新版充值礼包，已替换旧车资源
        /// </summary>
        public DYEvent_PurchaseGiftPack EventPurchaseGiftPack { get; private set; }

        /// <summary>
        /// 新版武器强化等级，已替换旧车资源
        /// </summary>
        public DYWeaponRank WeaponRank { get; private set; }

        /// <summary>
        /// 新版签到物品表，已替换旧车资源
        /// </summary>
        public DYSignInCfg SignInDataCfg { get; private set; }

        /// <summary>
        /// 解锁系统
        /// </summary>
        public DYUnlockSystem UnlockSystemData { get; private set; }

        /// <summary>
        /// 解锁系统提示
        /// </summary>
        public DYUnlockSystemShow UnlockSystemShow { get; private set; }

        /// <summary>
        /// 属性提示
        /// </summary>
        public DYAttr AttrTips { get; private set; }
        /// <summary>
        /// 头奖礼包
        /// </summary>
        public DYFF_PassGift PassGift { get; private set; }

        /// <summary>
        /// 首付礼包 Fun付费配置
        /// </summary>
        public DYFF_FirstCharge FirstCharge { get; private set; }

        /// <summary>
        /// 战斗系列
        /// </summary>
        public DYFF_BattlePass BattlePass { get; private set; }
        public DYFF_BattlePassGroup BattlePassGroup { get; private set; }

        /// <summary>
        /// 触发性礼包
        /// </summary>
        public DYFF_TriggerGiftPack TriggerGiftPack { get; private set; }

        /// <summary>
        /// 新手引导
        /// </summary>
        public DYGuide GuideData { get; private set; }

        /// <summary>
        /// 装备数值
        /// </summary>
        public DYEquip_Base EquipBase { get; private set; }
        /// <summary>
        /// 装备阶级
        /// </summary>
        public DYEquip_Rank EquipRankData { get; }
        /// <summary>
        /// 老装备转换
        /// </summary>
        public DYEquip_VerConvert EquipVerConvert { get; }
        /// <summary>
        /// 活动列表
        /// </summary>
        public DYEvent_EventList EventListData { get; }
        /// <summary>
        /// 活动通用任务
        /// </summary>
        public DYEvent_QuestList Event_QuestList { get; private set; }
        public DYEvent_QuestListCycle Event_QuestListCycle { get; private set; }
        /// <summary>
        /// 活动兑换礼包
        /// </summary>
        public DYEvent_ExchangeItem Event_ExchangeItem { get; private set; }
        /// <summary>
        /// 活动转盘礼包
        /// </summary>
        public DYEvent_TurntableItem Event_TurntableItem { get; private set; }
        public DYEvent_TurntableCycle Event_TurntableCycle { get; private set; }
        /// <summary>
        /// 年兽PK
        /// </summary>
        public DYEvent_RobotUpPoolCycle Event_RobotUpPoolCycle { get; private set; }
        /// <summary>
        /// 存钱罐
        /// </summary>
        public DYFF_PiggyBank PiggyBankData { get; private set; }
        /// <summary>
        /// FUN充值礼包
        /// </summary>
        public DYFF_Pay FF_PayData { get; private set; }
        /// <summary>
        /// 七日大奖
        /// </summary>
        public DYSevenDayQuests SevenDayQuests { get; private set; }
        public DYSevenDayQuestsRewards SevenDayQuestsRewards { get; private set; }
        /// <summary>
        /// 月卡
        /// </summary>
        public DYFF_MonthlyCard MonthlyCard { get; private set; }

        /// <summary>
        /// 抽奖需求
        /// </summary>
        public DYLottery_data Lottery_data { get; private set; }

        /// <summary>
        /// 抽奖内容
        /// </summary>
        public DYLottery_content Lottery_content { get; private set; }

        /// <summary>
        /// 英雄抽奖
        /// </summary>
        public DYHeroDraw_count HeroDraw_Count { get; private set; }
        /// <summary>
        /// 英雄抽奖---英雄活动类型等级
        /// </summary>
        public DYHeroDraw_prizeLv HeroDra_PrizeLv { get; private set; }
        /// <summary>
        /// 英雄抽奖---英雄抽奖 奖励配置
        /// </summary>
        public DYHeroDraw_rewards HeroDraw_Rewards { get; private set; }
        /// <summary>
        /// 英雄抽奖---英雄任务
        /// </summary>
        public DYHeroDrawQuests HeroDrawQuests { get; private set; }
        /// <summary>
        /// 房间
        /// </summary>
        public DYRoom RoomData { get; private set; }
        public DYRoomGroup RoomGroupData { get; private set; }
        /// <summary>
        /// 神秘成长
        /// </summary>
        public DYFF_BattlePassCycleRewardGroup BattlePassCycleRewardGroup { get; private set; }
        public DYFF_BattlePassCycleReward BattlePassCycleReward { get; private set; }
        public DYFF_BattlePassCycle BattlePassCycle { get; private set; }

        /// <summary>
        /// 起名
        /// </summary>
        public DYRandomName RandomNameConfig { get; private set; }
        /// <summary>
        /// 敏感字
        /// </summary>
        public DYForbiddenName ForbiddenName { get; private set; }
        /// <summary>
        /// 月卡特权
        /// </summary>
        public DYPrivilege Privileges { get; private set; }

        /// <summary>
        /// Holds the raw string contents of the GAMESCORE general config row as loaded; nothing in
        /// this class parses them.
        /// </summary>
        public string[] GameScoreCfg { get; private set; }

        /// <summary>
        /// Language codes copied from FontMap's keys by LoadFont; GetRandomNameByAllFont draws a
        /// random entry from this list.
        /// </summary>
        private List<string> Languages;

        /// <summary>
        /// 龙门版大本营
        /// </summary>
        public Dictionary<int, List<DYFF_BattlePassItem>> BattlePassTypeMap;
        /// <summary>
        /// Filled by InitSevenDayQuestsByDay: rows grouped by openDay, each list sorted by
        /// ascending id.
        /// </summary>
        public Dictionary<int, List<DYSevenDayQuestsItem>> SevenDayQuestsByDay;
        /// <summary>
        /// Filled by InitBattlePassCycleIdMap: rows grouped by bpid, each list sorted by ascending
        /// cycle, so index 0 holds the lowest cycle.
        /// </summary>
        public Dictionary<int, List<DYFF_BattlePassCycleItem>> BattlePassCycleIdMap;
        public DYCampsiteBuildingCfg CampsiteBuildingCfg;
        /// <summary>
        /// Filled by InitCampsiteCfg: building rows grouped by tag, each list sorted by ascending
        /// lv, so index 0 is the lowest level of that building.
        /// </summary>
        public Dictionary<int, List<DYCampsiteBuildingCfgItem>> CampsiteBuildingIdMap;
        public DYCampsiteQuestsCfg CampsiteQuestsCfg;
        public DYCampsiteTalentCfg CampsiteTalentCfg;
        public DYCitiaoChange CiTiaoChange;
        /// <summary>
        /// Filled by InitCampsiteCfg: talent rows grouped by level and kept in table order, without
        /// sorting.
        /// </summary>
        public Dictionary<int, List<DYCampsiteTalentCfgItem>> CampsiteTalentLevelMap;
        public DYTowerPvp_group TowerPvpGroup;
        public DYTowerPvp_quest TowerPvpQuest;
        public DYTowerPvp_Rank TowerPvpRank;
        /// <summary>
        /// Filled by InitTowerPvpRank: rows grouped by groupId, each list sorted by ascending rank.
        /// </summary>
        public Dictionary<int, List<DYTowerPvp_RankItem>> TowerPvpRankMap;
        public DYTowerPvp_rewards TowerPvpRewards;
        /// <summary>
        /// Filled by InitTowerPvpRewardsMap: rows grouped by groupId in table order.
        /// GetTowerPvpRewardsItem returns the first matching row, so table order decides which row
        /// wins when several match.
        /// </summary>
        public Dictionary<int, List<DYTowerPvp_rewardsItem>> TowerPvpRewardsMap;
        public DYTowerPvp_robot TowerPvpRobot;
        /// <summary>
        /// Filled by InitTowerPvpRobotMap: rows grouped by powerGroup in table order and searched
        /// by GetTowerPvpRobotItemByScore.
        /// </summary>
        public Dictionary<int, List<DYTowerPvp_robotItem>> TowerPvpRobotMap;

        /// <summary>
        /// 节日活动_每日充值
        /// </summary>
        public DYEvent_DailyRecharge DailyRecharge;
        /// <summary>
        /// 节日活动_累计充值
        /// </summary>
        public DYEvent_GrandTotalRecharge GrandTotalRecharge;
        /// <summary>
        /// 字体配置表
        /// </summary>
        public Dictionary<string, Font> FontMap { get; private set; }

        /// <summary>
        /// Pads a single digit with a leading zero, so 7 becomes "07" and 0 becomes "00". Every
        /// formatter below applies it only to values under 10 and leaves larger values as plain
        /// ToString.
        /// </summary>
        private string m_TimeFormat = "0{0}";
        public GameDatas()
        {
            Debug.Log("GameDatas Load");
            // assetMgr is the same manager as Global.gApp.gResMgr, so the pet tables loaded
            // through it go through the same LoadGameDataN path as every other table.
            ResMgr assetMgr = Global.gApp.gResMgr;
            // Each call loads one table asset by its type name and stores it. The general config
            // comes first, and every table must be loaded before the Init and Load steps at the
            // end of the constructor read their items arrays.
            GeneralConfigData = Global.gApp.gResMgr.LoadGameDataN<DYGeneralConfig>("DYGeneralConfig");
            PassDataN = Global.gApp.gResMgr.LoadGameDataN<DYPass>("DYPass");
            PassRewardsDataN = Global.gApp.gResMgr.LoadGameDataN<DYPassRewards>("DYPassRewards");

            // ChallengeGroup, ChallengeData and the other get-only properties can be assigned only
            // here, because C# allows a get-only auto-property to be written only in the
            // constructor.
            ChallengeGroup = Global.gApp.gResMgr.LoadGameDataN<DYChallenge_Group>("DYChallenge_Group");
            ChallengeData = Global.gApp.gResMgr.LoadGameDataN<DYChallenge_Data>("DYChallenge_Data");

            HeroDataN = Global.gApp.gResMgr.LoadGameDataN<DYHero>("DYHero");
            EffectDataN = Global.gApp.gResMgr.LoadGameDataN<DYEffectCfg>("DYEffectCfg");
            BulletDataN = Global.gApp.gResMgr.LoadGameDataN<DYBulletCfg>("DYBulletCfg");
            WeaponData = Global.gApp.gResMgr.LoadGameDataN<DYWeaponCfg>("DYWeaponCfg");
            WaveN = Global.gApp.gResMgr.LoadGameDataN<DYWaveCfg>("DYWaveCfg");
            MonsterN = Global.gApp.gResMgr.LoadGameDataN<DYMonster>("DYMonster");
            AISkillN = Global.gApp.gResMgr.LoadGameDataN<DYAISkillN>("DYAISkillN");
            AISkillConditionN = Global.gApp.gResMgr.LoadGameDataN<DYAISkillCondition>("DYAISkillCondition");
            BuffDataN = Global.gApp.gResMgr.LoadGameDataN<DYBuff>("DYBuff");
            CitiaoDataN = Global.gApp.gResMgr.LoadGameDataN<DYCitiao>("DYCitiao");
            CitiaoGroupDataN = Global.gApp.gResMgr.LoadGameDataN<DYCitiaoGroup>("DYCitiaoGroup");

            BattleExpDataN = Global.gApp.gResMgr.LoadGameDataN<DYBattleExp>("DYBattleExp");
            WeaponLevel = Global.gApp.gResMgr.LoadGameDataN<DYWeaponLevel>("DYWeaponLevel");
            ItemDataN = Global.gApp.gResMgr.LoadGameDataN<DYItem>("DYItem");

            Shop_DailyShopGroup = Global.gApp.gResMgr.LoadGameDataN<DYShop_DailyShopGroup>("DYShop_DailyShopGroup");
            Shop_DiamondsSale = Global.gApp.gResMgr.LoadGameDataN<DYShop_DiamondsSale>("DYShop_DiamondsSale");
            Shop_Dailyshop = Global.gApp.gResMgr.LoadGameDataN<DYShop_Dailyshop>("DYShop_Dailyshop");
            Shop_DailyOld = Global.gApp.gResMgr.LoadGameDataN<DYShop_DailyOld>("DYShop_DailyOld");
            Shop_GoldsSale = Global.gApp.gResMgr.LoadGameDataN<DYShop_GoldsSale>("DYShop_GoldsSale");
            DropData = Global.gApp.gResMgr.LoadGameDataN<DYDrop>("DYDrop");
            QuestsData = Global.gApp.gResMgr.LoadGameDataN<DYQuests>("DYQuests");
            QuestsRewards = Global.gApp.gResMgr.LoadGameDataN<DYQuestsRewards>("DYQuestsRewards");
            DailyPack = Global.gApp.gResMgr.LoadGameDataN<DYFF_DailyPack>("DYFF_DailyPack");
            WeaponPay = Global.gApp.gResMgr.LoadGameDataN<DYFF_WeaponPay>("DYFF_WeaponPay");
            JumpPageData = Global.gApp.gResMgr.LoadGameDataN<DYJumpPage>("DYJumpPage");
            FlyChessCycle = Global.gApp.gResMgr.LoadGameDataN<DYEvent_FlyChessCycle>("DYEvent_FlyChessCycle");
            FlyChessItem = Global.gApp.gResMgr.LoadGameDataN<DYEvent_FlyChessItem>("DYEvent_FlyChessItem");
            FlyChessRound = Global.gApp.gResMgr.LoadGameDataN<DYEvent_FlyChessRound>("DYEvent_FlyChessRound");
            EventPurchaseGiftPack = Global.gApp.gResMgr.LoadGameDataN<DYEvent_PurchaseGiftPack>("DYEvent_PurchaseGiftPack");
            BattlePropN = Global.gApp.gResMgr.LoadGameDataN<DYBattleProp>("DYBattleProp");
            TipsData = Global.gApp.gResMgr.LoadGameDataN<DYTips>("DYTips");
            PetDataN = assetMgr.LoadGameDataN<DYPetCfg>("DYPetCfg");
            PetSkillData = assetMgr.LoadGameDataN<DYPetSkill>("DYPetSkill");
            PetRank = assetMgr.LoadGameDataN<DYPetRank>("DYPetRank");
            PetLevel = assetMgr.LoadGameDataN<DYPetLevel>("DYPetLevel");
            WeaponRank = Global.gApp.gResMgr.LoadGameDataN<DYWeaponRank>("DYWeaponRank");
            SignInDataCfg = Global.gApp.gResMgr.LoadGameDataN<DYSignInCfg>("DYSignInCfg");
            UnlockSystemData = Global.gApp.gResMgr.LoadGameDataN<DYUnlockSystem>("DYUnlockSystem");
            UnlockSystemShow = Global.gApp.gResMgr.LoadGameDataN<DYUnlockSystemShow>("DYUnlockSystemShow");

            AttrTips = Global.gApp.gResMgr.LoadGameDataN<DYAttr>("DYAttr");
            PassGift = Global.gApp.gResMgr.LoadGameDataN<DYFF_PassGift>("DYFF_PassGift");
            FirstCharge = Global.gApp.gResMgr.LoadGameDataN<DYFF_FirstCharge>("DYFF_FirstCharge");
            BattlePass = Global.gApp.gResMgr.LoadGameDataN<DYFF_BattlePass>("DYFF_BattlePass");
            BattlePassGroup = Global.gApp.gResMgr.LoadGameDataN<DYFF_BattlePassGroup>("DYFF_BattlePassGroup");
            TriggerGiftPack = Global.gApp.gResMgr.LoadGameDataN<DYFF_TriggerGiftPack>("DYFF_TriggerGiftPack");
            GuideData = Global.gApp.gResMgr.LoadGameDataN<DYGuide>("DYGuide");
            EquipBase = Global.gApp.gResMgr.LoadGameDataN<DYEquip_Base>("DYEquip_Base");
            EquipRankData = Global.gApp.gResMgr.LoadGameDataN<DYEquip_Rank>("DYEquip_Rank");
            EquipVerConvert = Global.gApp.gResMgr.LoadGameDataN<DYEquip_VerConvert>("DYEquip_VerConvert");
            EventListData = Global.gApp.gResMgr.LoadGameDataN<DYEvent_EventList>("DYEvent_EventList");
            Event_QuestList = Global.gApp.gResMgr.LoadGameDataN<DYEvent_QuestList>("DYEvent_QuestList");
            Event_QuestListCycle = Global.gApp.gResMgr.LoadGameDataN<DYEvent_QuestListCycle>("DYEvent_QuestListCycle");
            Event_ExchangeItem = Global.gApp.gResMgr.LoadGameDataN<DYEvent_ExchangeItem>("DYEvent_ExchangeItem");
            FF_PayData=Global.gApp.gResMgr.LoadGameDataN<DYFF_Pay>("DYFF_Pay");
            Event_TurntableItem = Global.gApp.gResMgr.LoadGameDataN<DYEvent_TurntableItem>("DYEvent_TurntableItem");
            Event_TurntableCycle = Global.gApp.gResMgr.LoadGameDataN<DYEvent_TurntableCycle>("DYEvent_TurntableCycle");
            Event_RobotUpPoolCycle = Global.gApp.gResMgr.LoadGameDataN<DYEvent_RobotUpPoolCycle>("DYEvent_RobotUpPoolCycle");
            SevenDayQuests = Global.gApp.gResMgr.LoadGameDataN<DYSevenDayQuests>("DYSevenDayQuests");
            SevenDayQuestsRewards = Global.gApp.gResMgr.LoadGameDataN<DYSevenDayQuestsRewards>("DYSevenDayQuestsRewards");
            MonthlyCard = Global.gApp.gResMgr.LoadGameDataN<DYFF_MonthlyCard>("DYFF_MonthlyCard");
            PiggyBankData = Global.gApp.gResMgr.LoadGameDataN<DYFF_PiggyBank>("DYFF_PiggyBank");

            Lottery_data = Global.gApp.gResMgr.LoadGameDataN<DYLottery_data>("DYLottery_data");
            HeroDraw_Count = Global.gApp.gResMgr.LoadGameDataN<DYHeroDraw_count>("DYHeroDraw_count");
            HeroDra_PrizeLv = Global.gApp.gResMgr.LoadGameDataN<DYHeroDraw_prizeLv>("DYHeroDraw_prizeLv");
            HeroDraw_Rewards = Global.gApp.gResMgr.LoadGameDataN<DYHeroDraw_rewards>("DYHeroDraw_rewards");
            HeroDrawQuests = Global.gApp.gResMgr.LoadGameDataN<DYHeroDrawQuests>("DYHeroDrawQuests");
            Lottery_content = Global.gApp.gResMgr.LoadGameDataN<DYLottery_content>("DYLottery_content");
            BattlePassCycleRewardGroup = Global.gApp.gResMgr.LoadGameDataN<DYFF_BattlePassCycleRewardGroup>("DYFF_BattlePassCycleRewardGroup");
            BattlePassCycleReward = Global.gApp.gResMgr.LoadGameDataN<DYFF_BattlePassCycleReward>("DYFF_BattlePassCycleReward");
            BattlePassCycle = Global.gApp.gResMgr.LoadGameDataN<DYFF_BattlePassCycle>("DYFF_BattlePassCycle");

            // These tables are stored in public fields rather than properties. InitCampsiteCfg
            // reads the building and talent tables after all loading is done.
            CampsiteBuildingCfg = Global.gApp.gResMgr.LoadGameDataN<DYCampsiteBuildingCfg>("DYCampsiteBuildingCfg");
            CampsiteQuestsCfg = Global.gApp.gResMgr.LoadGameDataN<DYCampsiteQuestsCfg>("DYCampsiteQuestsCfg");
            CampsiteTalentCfg = Global.gApp.gResMgr.LoadGameDataN<DYCampsiteTalentCfg>("DYCampsiteTalentCfg");
            CiTiaoChange = Global.gApp.gResMgr.LoadGameDataN<DYCitiaoChange>("DYCitiaoChange");

            RandomNameConfig = Global.gApp.gResMgr.LoadGameDataN<DYRandomName>("DYRandomName");
            ForbiddenName = Global.gApp.gResMgr.LoadGameDataN<DYForbiddenName>("DYForbiddenName");

            // The group, rank, rewards and robot tables feed the tower PvP init methods and the
            // two tower lookup methods further down.
            TowerPvpGroup = Global.gApp.gResMgr.LoadGameDataN<DYTowerPvp_group>("DYTowerPvp_group");
            TowerPvpRank = Global.gApp.gResMgr.LoadGameDataN<DYTowerPvp_Rank>("DYTowerPvp_Rank");
            TowerPvpQuest = Global.gApp.gResMgr.LoadGameDataN<DYTowerPvp_quest>("DYTowerPvp_quest");
            TowerPvpRewards = Global.gApp.gResMgr.LoadGameDataN<DYTowerPvp_rewards>("DYTowerPvp_rewards");
            TowerPvpRobot = Global.gApp.gResMgr.LoadGameDataN<DYTowerPvp_robot>("DYTowerPvp_robot");
            RoomData = Global.gApp.gResMgr.LoadGameDataN<DYRoom>("DYRoom");
            RoomGroupData = Global.gApp.gResMgr.LoadGameDataN<DYRoomGroup>("DYRoomGroup");
            Privileges = Global.gApp.gResMgr.LoadGameDataN<DYPrivilege>("DYPrivilege");
            DailyRecharge = Global.gApp.gResMgr.LoadGameDataN<DYEvent_DailyRecharge>("DYEvent_DailyRecharge");
            GrandTotalRecharge = Global.gApp.gResMgr.LoadGameDataN<DYEvent_GrandTotalRecharge>("DYEvent_GrandTotalRecharge");

            // The derived data is built only after all the loads above, because each step reads
            // tables that are already loaded. InitRank, LoadFont and LoadGameScoreData read
            // GeneralConfigData, and the tower PvP steps read the tower tables.
            InitRank();
            InitSevenDayQuestsByDay();
            InitBattlePassCycleIdMap();
            InitBattlePassTypeMap();
            InitCampsiteCfg();

            LoadGameScoreData();
            InitTowerPvpRank();
            InitTowerPvpRewardsMap();
            InitTowerPvpRobotMap();
            // LoadFont runs last and creates FontMap and Languages. GetFont, GetCurSystemLanguage
            // and GetRandomNameByAllFont depend on both, so they cannot be used before
            // construction ends.
            LoadFont();
        }

        #region 锁妖塔
        /// <summary>
        /// Groups tower PvP rank rows by groupId into TowerPvpRankMap, then sorts each group so
        /// that lower rank values come first.
        /// </summary>
        void InitTowerPvpRank()
        {
            TowerPvpRankMap = new();
            for (int i = 0; i < TowerPvpRank.items.Length; i++)
            {
                var item = TowerPvpRank.items[i];
                // The first row of a groupId creates and registers its list. Later rows with the
                // same groupId append to that list, keeping table order until the sort runs.
                if (!TowerPvpRankMap.TryGetValue(item.groupId, out var list))
                {
                    list = new();
                    TowerPvpRankMap.Add(item.groupId, list);
                }
                list.Add(item);
            }

            // The sort runs only after every row is grouped, so each list is ordered once rather
            // than on every insert.
            foreach (var kp in TowerPvpRankMap)
            {
                //从小到大排序
                kp.Value.Sort((a, b) => { return a.rank < b.rank ? -1 : 1; });
            }
        }

        /// <summary>
        /// Groups tower PvP reward rows by groupId. The lists are not sorted, so
        /// GetTowerPvpRewardsItem scans them in table order.
        /// </summary>
        void InitTowerPvpRewardsMap()
        {
            TowerPvpRewardsMap = new();
            for (int i = 0; i < TowerPvpRewards.items.Length; i++)
            {
                DYTowerPvp_rewardsItem item = TowerPvpRewards.items[i];

                if (!TowerPvpRewardsMap.TryGetValue(item.groupId, out List<DYTowerPvp_rewardsItem> list))
                {
                    list = new List<DYTowerPvp_rewardsItem>();
                    TowerPvpRewardsMap.Add(item.groupId, list);
                }
                list.Add(item);
            }
        }

        /// <summary>
        /// Finds the reward row for a season, a 1-based stage, a rank tier tag and a rank number.
        /// Returns null when the season group or its reward rows are missing, or when no row
        /// matches.
        /// </summary>
        public DYTowerPvp_rewardsItem GetTowerPvpRewardsItem(int seasonId, int seasonStage,int curRankTag, int rankNum)
        {
            DYTowerPvp_groupItem groupItem = TowerPvpGroup.Get(seasonId);
            if (groupItem == null)
                return null;
            // seasonStage is 1-based, so stage 1 reads settlementType[0]. It must lie between 1
            // and the array length, or the index is out of range. The value read here is the type
            // that reward rows must match.
            int type = groupItem.settlementType[seasonStage - 1];

            // The map is keyed by each reward row's groupId, so this lookup finds the rows whose
            // groupId equals seasonId.
            if (!TowerPvpRewardsMap.TryGetValue(seasonId, out List<DYTowerPvp_rewardsItem> list))
                return null;
            for (int i = 0; i < list.Count; i++)
            {
                var rewardItem = list[i];

                // Both the settlement type and the rank tier must match before the range is
                // checked. The first row in table order that passes all checks is returned.
                if (rewardItem.type == type && rewardItem.rank == curRankTag)
                {
                    // A one-element range is an exact rank: range [3] matches only rankNum 3.
                    if (rewardItem.range.Length == 1)
                    {
                        if (rankNum == rewardItem.range[0])
                            return rewardItem;
                    }
                    else
                    {
                        // A longer range uses its first two entries as inclusive bounds. Range [4,
                        // 10] matches rankNum 4 through 10, so 7 returns this row and 11 does not.
                        if (rankNum >= rewardItem.range[0] && rankNum <= rewardItem.range[1])
                            return rewardItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Groups robot rows by powerGroup so that a score lookup scans only one group.
        /// </summary>
        void InitTowerPvpRobotMap()
        {
            TowerPvpRobotMap = new();
            for (int i = 0; i < TowerPvpRobot.items.Length; i++)
            {
                var item = TowerPvpRobot.items[i];
                if (!TowerPvpRobotMap.TryGetValue(item.powerGroup, out List<DYTowerPvp_robotItem> list))
                {
                    list = new List<DYTowerPvp_robotItem>();
                    TowerPvpRobotMap.Add(item.powerGroup, list);
                }
                list.Add(item);
            }
        }

        /// <summary>
        /// Returns the row in the power group with the highest score threshold that does not exceed
        /// score. Returns null when the group is absent or when score is below every threshold.
        /// </summary>
        public DYTowerPvp_robotItem GetTowerPvpRobotItemByScore(int powerGroup, int score)
        {
            if (!TowerPvpRobotMap.TryGetValue(powerGroup, out List<DYTowerPvp_robotItem> list))
                return null;
            DYTowerPvp_robotItem _curItem = null;
            for (int i = 0; i < list.Count; i++)
            {
                var item = list[i];
                // Example with thresholds 0, 100 and 300 and a score of 250: the loop keeps 0,
                // then 100, and rejects 300, so it returns the 100 row. Because the comparison
                // below is strict, the earlier of two rows with equal thresholds is kept.
                if (score >= item.score)
                {
                    if (_curItem == null || item.score > _curItem.score)
                        _curItem = item;
                }
            }
            return _curItem;
        }

        #endregion
        /// <summary>
        /// Overwrites the RankId colour values, White through Red in order, from the RANK_BASE
        /// general config list. The list needs at least six parsed integers; with fewer, RankId
        /// keeps whatever values it already had.
        /// </summary>
        void InitRank()
        {
            // GetGeneralIntList drops entries that fail to parse, so one bad entry shifts every
            // later colour down by one position.
            var ranks = GetGeneralIntList(DYGeneralConfigConstVal.RANK_BASE);
            if (ranks.Count > 5)
            {
                RankId.White = ranks[0];
                RankId.Green = ranks[1];
                RankId.Blue = ranks[2];
                RankId.Purple = ranks[3];
                RankId.Orange = ranks[4];
                RankId.Red = ranks[5];
            }
        }

        /// <summary>
        /// Builds two maps from the campsite tables: building rows grouped by tag and sorted by
        /// level, and talent rows grouped by level.
        /// </summary>
        void InitCampsiteCfg()
        {
            CampsiteBuildingIdMap = new();
            for (int i = 0; i < CampsiteBuildingCfg.items.Length; i++)
            {
                DYCampsiteBuildingCfgItem item = CampsiteBuildingCfg.items[i];
                List<DYCampsiteBuildingCfgItem> list = null;
                if (!CampsiteBuildingIdMap.TryGetValue(item.tag, out list))
                {
                    list = new();
                    CampsiteBuildingIdMap.Add(item.tag, list);
                }
                list.Add(item);
            }

            foreach (var kp in CampsiteBuildingIdMap)
            {
                //从小到大排序
                kp.Value.Sort((a, b) => { return a.lv < b.lv ? -1 : 1; });
            }
            // Talent lists are left in table order, unlike the building lists above.
            CampsiteTalentLevelMap = new();
            for (int i = 0; i < CampsiteTalentCfg.items.Length; i++)
            {
                DYCampsiteTalentCfgItem item = CampsiteTalentCfg.items[i];
                List<DYCampsiteTalentCfgItem> list = null;
                if (!CampsiteTalentLevelMap.TryGetValue(item.level, out list))
                {
                    list = new();
                    CampsiteTalentLevelMap.Add(item.level, list);
                }
                list.Add(item);
            }
        }

        /// <summary>
        /// Groups seven-day quest rows by openDay and sorts each day's list by id, so a day's
        /// quests come out in ascending id order.
        /// </summary>
        private void InitSevenDayQuestsByDay()
        {
            SevenDayQuestsByDay = new();
            for (int i = 0; i < SevenDayQuests.items.Length; i++)
            {
                DYSevenDayQuestsItem item = SevenDayQuests.items[i];
                List<DYSevenDayQuestsItem> list = null;
                if (!SevenDayQuestsByDay.TryGetValue(item.openDay, out list))
                {
                    list = new();
                    SevenDayQuestsByDay.Add(item.openDay, list);
                }
                list.Add(item);
            }

            foreach (var kp in SevenDayQuestsByDay)
            {
                //从小到大排序
                kp.Value.Sort((a, b) => { return a.id < b.id ? -1 : 1; });
            }
        }

        /// <summary>
        /// Groups battle pass cycle rows by bpid, then orders each list by cycle.
        /// </summary>
        private void InitBattlePassCycleIdMap()
        {
            BattlePassCycleIdMap = new();
            for (int i = 0; i < BattlePassCycle.items.Length; i++)
            {
                DYFF_BattlePassCycleItem item = BattlePassCycle.items[i];
                if (!BattlePassCycleIdMap.TryGetValue(item.bpid, out List<DYFF_BattlePassCycleItem> list))
                {
                    list = new();
                    BattlePassCycleIdMap.Add(item.bpid, list);
                }
                list.Add(item);
            }

            foreach (var kp in BattlePassCycleIdMap)
            {
                //从小到大排序
                kp.Value.Sort((a, b) => { return a.cycle < b.cycle ? -1 : 1; });
            }
        }

        /// <summary>
        /// Groups battle pass rows by type into BattlePassTypeMap and sorts each group by ascending
        /// condition.
        /// </summary>
        private void InitBattlePassTypeMap()
        {
            BattlePassTypeMap = new();
            for (int i = 0; i < BattlePass.items.Length; i++)
            {
                DYFF_BattlePassItem item = BattlePass.items[i];
                if (!BattlePassTypeMap.TryGetValue(item.type, out List<DYFF_BattlePassItem> list))
                {
                    list = new();
                    BattlePassTypeMap.Add(item.type, list);
                }
                list.Add(item);
            }

            foreach (var kp in BattlePassTypeMap)
            {
                //从小到大排序
                kp.Value.Sort((a, b) => { return a.condition < b.condition ? -1 : 1; });
            }
        }

        /// <summary>
        /// Returns the font for a language code, falling back to the "en" entry for any code
        /// LoadFont did not register. If "en" is also missing, the dictionary indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public Font GetFont(string lan)
        {
            if (!FontMap.TryGetValue(lan, out Font font))
            {
                font = FontMap["en"];
            }
            return font;
        }

        /// <summary>
        /// Builds FontMap from general config row 1004, reading its contents as consecutive groups
        /// of three entries.
        /// </summary>
        void LoadFont()
        {
            FontMap = new();
            DYGeneralConfigItem item = GeneralConfigData.Get(1004);
            // In each group of three, the first entry is not read, the second is the language key,
            // and the third is a font name loaded from under Font/. Six entries give two fonts.
            // The contents length must be a multiple of three so that i + 2 stays in range.
            for (int i = 0; i < item.contents.Length; i += 3)
            {
                var font = Global.gApp.gResMgr.LoadFont($"Font/{item.contents[i + 2]}");
                // Uses indexer assignment rather than Add, so a repeated language key replaces the
                // earlier font instead of throwing.
                FontMap[item.contents[i + 1]] = font;
            }
            // Languages receives FontMap's keys in the dictionary's enumeration order, sized to
            // the final count after any duplicate keys have collapsed.
            Languages = new(FontMap.Count);
            foreach (var kp in FontMap)
                Languages.Add(kp.Key);
        }

        /// <summary>
        /// Caches the raw contents array of the GAMESCORE config row without parsing it.
        /// </summary>
        void LoadGameScoreData()
        {
            GameScoreCfg = GeneralConfigData.Get(DYGeneralConfigConstVal.GAMESCORE).contents;
        }

        public string GetCurLanguage()
        {
            // Uses the player's chosen language from the misc manager. If that is null or equals
            // PribeLorConstVal.EmepyStr, it falls back to GetCurSystemLanguage on the global game
            // data.
            string lan = Global.gApp.gSystemMgr.gMiscMgr.Language;
            if (lan == null || lan.Equals(PribeLorConstVal.EmepyStr))
            {
                lan = Global.gApp.gGameData.GetCurSystemLanguage();
            }
            return lan;
        }

        /// <summary>
        /// 获取当前语言的提示
        /// </summary>
        /// <param name="tipsId"></param>
        /// <returns></returns>
        public string GetTipsInCurLanguage(int tipsId)
        {
            // Falls back to txtcontent when the current language yields no text, and returns
            // PribeLorConstVal.EmepyStr when the tip id has no row at all.
            DYTipsItem item = TipsData.Get(tipsId);
            if (item != null)
            {
                // The current language code string selects which value of the tips row
                // ReflectionUtil returns; a null or empty result here leads to the txtcontent
                // fallback below.
                string language = ReflectionUtil.GetValueByProperty<DYTipsItem, string>(GetCurLanguage(), item);
                if (language == null || language.Equals(PribeLorConstVal.EmepyStr))
                    return item.txtcontent;
                return language;
            }
            return PribeLorConstVal.EmepyStr;
        }

        /// <summary>
        /// 获取当前语言-有匹配的优先展示匹配的，无匹配的展默认英语
        /// </summary>
        /// <returns></returns>
        public string GetCurSystemLanguage()
        {
            // Accepts the system language only when LoadFont registered a font for it, so a
            // language without a configured font is replaced by "en".
            string systemlan = UiTools.GetLanguage();
            if (FontMap.ContainsKey(systemlan))
            {
                return systemlan;
            }
            return "en";
        }

        /// <summary>
        /// 根据当前设置语言，返回天 时 分 字符串     语言中要有占位符{0} {1} {2}
        /// </summary>
        /// <param name="mills"></param>
        /// <returns></returns>
        public string GetTimeLongInCurLanguage(double mills)
        {
            // The GetTimeString array is read here as days, hours and minutes at indices 0 to 2.
            // Days stay unpadded while hours and minutes are padded, so 1 day 5 hours 30 minutes
            // fills tip 3301 with "1", "05" and "30".
            int[] times = DateTimeUtil.GetTimeString(mills);
            string tips = GetTipsInCurLanguage(3301);
            string date = times[0].ToString();
            string hour = times[1] < 10 ? string.Format(m_TimeFormat, times[1]) : times[1].ToString();
            string min = times[2] < 10 ? string.Format(m_TimeFormat, times[2]) : times[2].ToString();
            return string.Format(tips, date, hour, min);
        }

        /// <summary>
        /// 根据当前设置语言，返回天 时 字符串     语言中要有占位符{0} {1}
        /// </summary>
        /// <param name="mills"></param>
        /// <returns></returns>
        public string GetTimeLongInCurLanguageDay(double mills)
        {
            // Uses the same split as GetTimeLongInCurLanguage, but only days and padded hours go
            // into tip 3306. Minutes are dropped, so 2 days 3 hours 59 minutes shows "2" and "03".
            int[] times = DateTimeUtil.GetTimeString(mills);
            string tips = GetTipsInCurLanguage(3306);
            string date = times[0].ToString();
            string hour = times[1] < 10 ? string.Format(m_TimeFormat, times[1]) : times[1].ToString();
            return string.Format(tips, date, hour);
        }

        /// <summary>
        /// 根据当前设置语言，返回倒计时 字符串     语言中要有占位符{0} {1}
        /// </summary>
        /// <param name="mills"></param>
        /// <returns></returns>
        public string GetTimeLongInCurLanguageDay(double mills, int tipID)
        {
            // An overload of the method above in which the caller supplies the tip id. The
            // template still receives only days and padded hours.
            int[] times = DateTimeUtil.GetTimeString(mills);
            string tips = GetTipsInCurLanguage(tipID);
            string date = times[0].ToString();
            string hour = times[1] < 10 ? string.Format(m_TimeFormat, times[1]) : times[1].ToString();
            return string.Format(tips, date, hour);
        }

        /// <summary>
        /// 根据当前设置语言，返回 时 分 秒 字符串     语言中要有占位符{0} {1} {2}
        /// 有天就是 天 时； 
        /// </summary>
        /// <param name="mills"></param>
        /// <returns></returns>
        public string GetTimeLongInCurLanguageDayHouse(double mills)
        {
            // With a day or more, tip 3306 gets the days and the raw hour with no zero padding.
            // Under a day, tip 3301 gets padded hours, minutes and seconds, so 4 h 5 m 6 s gives
            // "04", "05" and "06".
            DateTimeUtil.GetTimeOut(mills, out int day, out int hour, out int min, out int secs);
            if (day > 0)
            {
                return string.Format(GetTipsInCurLanguage(3306), day, hour);
            }
            string tips = GetTipsInCurLanguage(3301);
            string outHour = hour < 10 ? string.Format(m_TimeFormat, hour) : hour.ToString();
            string outMin = min < 10 ? string.Format(m_TimeFormat, min) : min.ToString();
            string Seconds = secs < 10 ? string.Format(m_TimeFormat, secs) : secs.ToString();
            return string.Format(tips, outHour, outMin, Seconds);
        }

        /// <summary>
        /// 根据当前设置语言，返回天 时 分 字符串    
        /// </summary>
        /// <param name="mills"></param>
        /// <returns></returns>
        public string GetSimpleTimeLongInCurLanguageOut(double mills)
        {
            // Chooses one of five templates by the largest nonzero unit: days alone in 3303; hours
            // with zero minutes in 8011; hours and minutes in 8012; minutes and seconds in 8015;
            // otherwise seconds alone in 8016. Units smaller than the chosen pair are not shown.
            DateTimeUtil.GetTimeOut(mills, out int day, out int hour, out int min, out int secs);
            if (day > 0)
            {
                return string.Format(GetTipsInCurLanguage(3303), day);
            }
            string outHour, outMinute;
            //不足一天 换距离结束时间 时、分、秒
            if (hour > 0)
            {
                outHour = hour < 10 ? string.Format(m_TimeFormat, hour) : hour.ToString();
                outMinute = min < 10 ? string.Format(m_TimeFormat, min) : min.ToString();
                // Example: 1 h 0 m 45 s takes this branch and shows only "01", while 1 h 20 m 45 s
                // goes to tip 8012 with "01" and "20".
                if (min == 0)
                {
                    return string.Format(GetTipsInCurLanguage(8011), outHour);
                }
                else
                {
                    return string.Format(GetTipsInCurLanguage(8012), outHour, outMinute);
                }
            }

            string outMin, outSecs;
            if (min > 0)
            {
                string tips = GetTipsInCurLanguage(8015);
                outMin = min < 10 ? string.Format(m_TimeFormat, min) : min.ToString();
                outSecs = secs < 10 ? string.Format(m_TimeFormat, secs) : secs.ToString();
                return string.Format(tips, outMin, outSecs);
            }
            else
            {
                // Reached when days, hours and minutes are all zero; 9 seconds shows "09".
                string tips = GetTipsInCurLanguage(8016);
                string Seconds = secs < 10 ? string.Format(m_TimeFormat, secs) : secs.ToString();
                return string.Format(tips, Seconds);
            }
        }



        /// <summary>
        /// 根据当前设置语言，返回 时 分 秒 字符串     语言中要有占位符{0} {1} {2}
        /// 有天就是 天； 
        /// </summary>
        /// <param name="mills"></param>
        /// <returns></returns>
        public string GetTimeLongInCurLanguageOut(double mills)
        {
            // Like GetTimeLongInCurLanguageDayHouse, except that a day or more shows only the day
            // count in tip 3303, without hours.
            DateTimeUtil.GetTimeOut(mills, out int day, out int hour, out int min, out int secs);
            if (day > 0)
            {
                return string.Format(GetTipsInCurLanguage(3303), day);
            }
            string tips = GetTipsInCurLanguage(3301);
            string outHour = hour < 10 ? string.Format(m_TimeFormat, hour) : hour.ToString();
            string outMin = min < 10 ? string.Format(m_TimeFormat, min) : min.ToString();
            string Seconds = secs < 10 ? string.Format(m_TimeFormat, secs) : secs.ToString();
            return string.Format(tips, outHour, outMin, Seconds);
        }

        /// <summary>
        /// 小时:分钟:秒
        /// </summary>
        /// <param name="mills"></param>
        /// <param name="tipsId"></param>
        /// <returns></returns>
        public string GetTimeLongInCurLanguageOut(double mills, int tipsId)
        {
            // Days are folded into hours, so this method always uses the single caller-given
            // template. For example, 2 days 3 hours 4 minutes gives "51" and "04" plus the
            // seconds, and hours of 100 or more keep all their digits.
            DateTimeUtil.GetTimeOut(mills, out int day, out int hour, out int min, out int secs);

            //hour加上天
            hour = day * 24 + hour;
            string tips = GetTipsInCurLanguage(tipsId);
            string outHour = hour < 10 ? string.Format(m_TimeFormat, hour) : hour.ToString();
            string outMin = min < 10 ? string.Format(m_TimeFormat, min) : min.ToString();
            string Seconds = secs < 10 ? string.Format(m_TimeFormat, secs) : secs.ToString();
            return string.Format(tips, outHour, outMin, Seconds);
        }

        /// <summary>
        /// 超过1天 %x天%y小时；不足1天%y小时%z分钟
        /// </summary>
        /// <param name="mills"></param>
        /// <returns></returns>
        public string GetTimeDayHourOrHourMinuteInCurLanguage(double mills)
        {
            // With a day or more, tip 8001 gets the unpadded day count and padded hours. Otherwise
            // tip 8002 gets padded hours and minutes only, so 0 d 7 h 3 m shows "07" and "03".
            DateTimeUtil.GetTimeOut(mills, out int day, out int hour, out int min, out int secs);
            if (day > 0)
            {
                string outHour = hour < 10 ? string.Format(m_TimeFormat, hour) : hour.ToString();
                return string.Format(GetTipsInCurLanguage(8001), day, outHour);
            }
            else
            {
                string tips = GetTipsInCurLanguage(8002);
                string outHour = hour < 10 ? string.Format(m_TimeFormat, hour) : hour.ToString();
                string outMin = min < 10 ? string.Format(m_TimeFormat, min) : min.ToString();
                string outSecs = secs < 10 ? string.Format(m_TimeFormat, secs) : secs.ToString();
                return string.Format(tips, outHour, outMin);
            }
        }

        public string GetTimeLongInCurLanguageHourOrMinuteSecs(double mills)
        {
            // Folds days into a total hour count. Any whole hour shows just that count in tip
            // 3304, so 1 day 2 hours gives 26. Only under an hour does tip 3305 show padded
            // minutes and seconds.
            DateTimeUtil.GetTimeOut(mills, out int day, out int hour, out int min, out int secs);
            int allHours = day * 24 + hour;
            if (allHours > 0)
            {
                return string.Format(GetTipsInCurLanguage(3304), allHours);
            }
            else
            {
                string tips = GetTipsInCurLanguage(3305);
                string outMin = min < 10 ? string.Format(m_TimeFormat, min) : min.ToString();
                string outSecs = secs < 10 ? string.Format(m_TimeFormat, secs) : secs.ToString();
                return string.Format(tips, outMin, outSecs);
            }
        }

        /// <summary>
        /// 根据当前设置语言，返回 时 分 秒 字符串     语言中要有占位符{0} {1} {2}
        /// </summary>
        /// <param name="mills"></param>
        /// <returns></returns>
        public string GetTimeLongInCurLanguage4Second(double mills)
        {
            // Fills tip 3301 with padded hours, minutes and seconds, taken from indices 1 to 3 of
            // the GetTimeString array.
            int[] times = DateTimeUtil.GetTimeString(mills);
            string tips = GetTipsInCurLanguage(3301);
            string day = times[0].ToString();
            string hour = times[1] < 10 ? string.Format(m_TimeFormat, times[1]) : times[1].ToString();
            string min = times[2] < 10 ? string.Format(m_TimeFormat, times[2]) : times[2].ToString();
            string secs = times[3] < 10 ? string.Format(m_TimeFormat, times[3]) : times[3].ToString();
            return string.Format(tips, hour, min, secs);
        }

        /// <summary>
        /// 返回 00:12:32
        /// </summary>
        /// <param name="mills"></param>
        /// <returns></returns>
        public string GetTimeMiniInCurLanguage4Second(double mills)
        {
            // Builds a fixed hh:mm:ss string from indices 1 to 3 without any tip template; 12
            // minutes 32 seconds gives "00:12:32".
            int[] times = DateTimeUtil.GetTimeString(mills);
            string day = times[0].ToString();
            string hour = times[1] < 10 ? string.Format(m_TimeFormat, times[1]) : times[1].ToString();
            string min = times[2] < 10 ? string.Format(m_TimeFormat, times[2]) : times[2].ToString();
            string secs = times[3] < 10 ? string.Format(m_TimeFormat, times[3]) : times[3].ToString();
            return $"{hour}:{min}:{secs}";
        }

        /// <summary>
        /// 00:32
        /// </summary>
        /// <param name="mills"></param>
        /// <returns></returns>
        public string GetTimeMiniInCurLanguage2Second(double mills)
        {
            // Uses only indices 2 and 3, giving mm:ss, so 1 h 0 m 32 s renders as "00:32".
            int[] times = DateTimeUtil.GetTimeString(mills);
            string min = times[2] < 10 ? string.Format(m_TimeFormat, times[2]) : times[2].ToString();
            string secs = times[3] < 10 ? string.Format(m_TimeFormat, times[3]) : times[3].ToString();
            return $"{min}:{secs}";
        }

        /// <summary>
        /// 00:00:32
        /// </summary>
        /// <param name="mills"></param>
        /// <returns></returns>
        public string GetTimeMiniInCurLanguage3Second(double mills)
        {
            // GetTimeString2 is read with hours, minutes and seconds at indices 0 to 2, unlike
            // GetTimeString, whose index 0 is read as days.
            int[] times = DateTimeUtil.GetTimeString2(mills);
            string hour = times[0] < 10 ? string.Format(m_TimeFormat, times[0]) : times[0].ToString();
            string min = times[1] < 10 ? string.Format(m_TimeFormat, times[1]) : times[1].ToString();
            string secs = times[2] < 10 ? string.Format(m_TimeFormat, times[2]) : times[2].ToString();
            return $"{hour}:{min}:{secs}";
        }

        /// <summary>
        /// 超过一天 多少天；不足一天 时:分:秒
        /// </summary>
        /// <param name="mills"></param>
        /// <returns></returns>
        public string GetTimeInCurLanguage(double mills)
        {
            // Above one full day, tip 3303 shows times[0] + 1 days, so 1 day 3 hours displays 2. A
            // value exactly equal to Day_Mills is not above it and falls through to the hours,
            // minutes and seconds template.
            int[] times = DateTimeUtil.GetTimeString(mills);
            if (mills > DateTimeUtil.Day_Mills)
            {
                //取整时，剩余天数要用当前天数+1
                return string.Format(GetTipsInCurLanguage(3303), times[0] + 1);
            }

            string tips = GetTipsInCurLanguage(3301);
            string hour = times[1] < 10 ? string.Format(m_TimeFormat, times[1]) : times[1].ToString();
            string min = times[2] < 10 ? string.Format(m_TimeFormat, times[2]) : times[2].ToString();
            string secs = times[3] < 10 ? string.Format(m_TimeFormat, times[3]) : times[3].ToString();
            return string.Format(tips, hour, min, secs);

        }

        /// <summary>
        /// 超过一天 多少天；不足一天多少小时
        /// </summary>
        /// <param name="mills"></param>
        /// <returns></returns>
        public string GetDayOrHourInCurLanguage(double mills)
        {
            // Over a day, this behaves like GetTimeInCurLanguage. Otherwise tip 3304 gets times[1]
            // + 1, so 2 hours 10 minutes shows 3, and 30 minutes with no hours shows 1.
            int[] times = DateTimeUtil.GetTimeString(mills);
            if (mills > DateTimeUtil.Day_Mills)
            {
                return string.Format(GetTipsInCurLanguage(3303), times[0] + 1);
            }
            else
            {
                return string.Format(GetTipsInCurLanguage(3304), times[1] + 1);
            }
        }

        /// <summary>
        /// Parses the single content string of the given general config row as an int. A value that
        /// fails to parse yields 0, which looks the same as a stored 0.
        /// </summary>
        public int GetGeneralInt(int key)
        {
            var item = GeneralConfigData.Get(key);
            if (Global.gApp.TryIntParse(item.content, out int value))
                return value;
            return 0;
        }

        /// <summary>
        /// Parses each entry of the row's contents array and skips any that fail, so ["3", "x",
        /// "5"] gives [3, 5] and every position after a bad entry shifts.
        /// </summary>
        public List<int> GetGeneralIntList(int key)
        {
            List<int> list = new();
            var item = GeneralConfigData.Get(key);
            foreach (var str in item.contents)
            {
                if (Global.gApp.TryIntParse(str, out int value))
                    list.Add(value);
            }
            return list;
        }

        /// <summary>
        /// Float counterpart of GetGeneralInt, returning 0 when content does not parse.
        /// </summary>
        public float GetGeneralFloat(int key)
        {
            var item = GeneralConfigData.Get(key);
            if (Global.gApp.TryFloatParse(item.content, out float value))
                return value;
            return 0;
        }

        /// <summary>
        /// Float counterpart of GetGeneralIntList, with the same rule of skipping entries that fail
        /// to parse.
        /// </summary>
        public List<float> GetGeneralFloatList(int key)
        {
            List<float> list = new();
            var item = GeneralConfigData.Get(key);
            foreach (var str in item.contents)
            {
                if (Global.gApp.TryFloatParse(str, out float value))
                    list.Add(value);
            }
            return list;
        }

        /// <summary>
        /// Returns a random name from RandomNameConfig in the player's language. It falls back to
        /// the system language when none is set, and to the row's en value when that language has
        /// no name.
        /// </summary>
        public string GetRandomNameByCurFont()
        {
            Debug.Log("RandomNameConfig.items.Length = " + RandomNameConfig.items.Length);
            // Unity's integer Random.Range excludes the upper bound, so this draws ids 1 to
            // items.Length. Every row is covered only when ids run contiguously from 1; a drawn id
            // with no row ends in the empty string below.
            int randomId = UnityEngine.Random.Range(1, RandomNameConfig.items.Length + 1);
            var randomNameItem = RandomNameConfig.Get(randomId);
            if (randomNameItem != null)
            {
                string language = Global.gApp.gSystemMgr.gMiscMgr.Language;
                if (string.IsNullOrEmpty(language))
                {
                    //获取系统语言
                   language = UiTools.GetLanguage();
                }
                
                // The system language is used here as returned, without the FontMap check that
                // GetCurSystemLanguage applies.
                string languageName = ReflectionUtil.GetValueByProperty<DYRandomNameItem, string>(language, randomNameItem);
                if (string.IsNullOrEmpty(languageName))
                {
                    Debug.Log("randomId = " + randomId + "don't have when language = " + language);
                    return randomNameItem.en;
                }
                else
                {
                    return languageName;
                }
            }
            else
            {
                Debug.Log("randomId = " + randomId + "don't exist");
                return string.Empty;
            }

        }

        /// <summary>
        /// Same as GetRandomNameByCurFont, except that the language is drawn at random from
        /// Languages, which holds only the codes that have a configured font.
        /// </summary>
        public string GetRandomNameByAllFont()
        {
            Debug.Log("RandomNameConfig.items.Length = " + RandomNameConfig.items.Length);
            int randomId = UnityEngine.Random.Range(1, RandomNameConfig.items.Length + 1);
            var randomNameItem = RandomNameConfig.Get(randomId);
            // Drawn before the row check; Random.Range(0, Count) gives an index from 0 to Count -
            // 1.
            int languageIndex = UnityEngine.Random.Range(0, Languages.Count);
            if (randomNameItem != null)
            {
                var language = Languages[languageIndex];
                if (string.IsNullOrEmpty(language))
                {
                    //获取系统语言
                    language = UiTools.GetLanguage();
                }

                string languageName = ReflectionUtil.GetValueByProperty<DYRandomNameItem, string>(language, randomNameItem);
                if (string.IsNullOrEmpty(languageName))
                {
                    Debug.Log("randomId = " + randomId + "don't have when language = " + language);
                    return randomNameItem.en;
                }
                else
                {
                    return languageName;
                }
            }
            else
            {
                Debug.Log("randomId = " + randomId + "don't exist");
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns true when any forbidden-name entry appears in content as an in-order,
        /// case-insensitive sequence of its characters, where each next character lies at most
        /// filter_deep characters after the previous one. Empty content is never flagged.
        /// </summary>
        public bool IsStFilter(string content, int filter_deep = 1)
        {
            if (content.Equals(string.Empty))
                return false;

            // Trim removes only leading and trailing whitespace. Inner spaces stay and count
            // toward the gap between matched characters.
            string withoutSpace = content.Trim();

            for (int i = 0; i < ForbiddenName.items.Length; i++)
            {
                var nameList = ForbiddenName.items[i].name;
                for (int j = 0; j < nameList.Length; j++)
                {
                    string checkName = nameList[j];

                    // Example with checkName "ab" and filter_deep 1: in "a-b", b sits 2 after a,
                    // which is within filter_deep + 1, so the content matches. In "a--b" the
                    // distance is 3, so the scan restarts after that a, finds no later a, and
                    // moves on to the next entry.
                    bool searching = true;
                    int start = 0;
                    // Every pass either returns true, clears searching, or moves start past the
                    // previous first match and scans again.
                    while (searching)
                    {
                        int first = -1;
                        // last starts one position before start, so the first character is
                        // searched from start itself.
                        int last = start - 1;
                        bool skip = false;

                        for (int x = 0; x < checkName.Length; x++)
                        {
                            string currentWord = checkName.Substring(x, 1);

                            // Running out of content before every character is matched ends the
                            // search for this entry.
                            if (last + 1 >= withoutSpace.Length)
                            {
                                searching = false;
                                skip = true;
                                break;
                            }

                            // Only the first occurrence after the previous match is tried. A
                            // later, closer occurrence is not considered. A failed gap restarts
                            // the scan from a later first character.
                            var findInName = withoutSpace.IndexOf(currentWord, last + 1, StringComparison.OrdinalIgnoreCase);
                            if (findInName == -1)
                            {
                                searching = false;
                                skip = true;
                                break;
                            }

                            // The gap rule applies from the second character on; with filter_deep
                            // 0, the characters must be adjacent.
                            if (x > 0 && findInName - last > filter_deep + 1)
                            {
                                start = first + 1;
                                skip = true;
                                break;
                            }

                            last = findInName;
                            if (first == -1)
                                first = findInName;
                        }
                        // skip stays false only when every character was placed. This also happens
                        // at once for an empty checkName, so an empty forbidden entry flags any
                        // non-empty content.
                        if (!skip)
                            return true;
                    }
                }
            }

            return false;
        }
    }
}
