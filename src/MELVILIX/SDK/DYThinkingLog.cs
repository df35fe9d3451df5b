/*
 * Reports gameplay, payment, ad, upgrade, item-change, rating, lottery, tower-PvP and SDK login
 * steps as analytics events, and keeps user properties up to date. Each public method builds a
 * fresh track object whose constructor predeclares the event name and allowed keys. It fills
 * values through SetVal, mostly read from Global.gApp managers, and then calls SendTracks, which
 * hands the dictionary to ThinkingSDKMgr.Track. Several methods also refresh user properties
 * through ThinkingSDKMgr.UserSet or UserAdd, for example the equipped weapon after battles, ads
 * and charges. The only shared state is ItemChangeTrackCfg, which limits item-change logging to
 * gold and diamonds.
 */
using com.zw.sdk;
using DG.Tweening;
using System.Collections.Generic;
using ThinkingAnalytics;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX.SDK
{
    /// <summary>
    /// Each of these three providers builds a new one-entry dictionary on every call. None of them
    /// reads player or game state.
    /// </summary>
    public class Rolename : IDynamicSuperProperties
    {
        public Dictionary<string, object> GetDynamicSuperProperties()
        {
            var info = new Dictionary<string, object>();   // 自定义属性
            info.Add("rolename", 0);
            return info;
        }
    }

    public class Lastlevel : IDynamicSuperProperties
    {
        public Dictionary<string, object> GetDynamicSuperProperties()
        {
            var info = new Dictionary<string, object>();   // 自定义属性
            info.Add("lastlevel", System.DateTime.Now);
            return info;
        }
    }


    public class Sumpay : IDynamicSuperProperties
    {
        public Dictionary<string, object> GetDynamicSuperProperties()
        {
            var info = new Dictionary<string, object>();   // 自定义属性
            info.Add("sumpay", System.DateTime.Now);
            return info;
        }
    }




    /// <summary>
    /// SetVal only writes keys the track's constructor already declared. A key missing there is
    /// logged as an error and not sent, so adding a field means adding it in both places.
    /// </summary>
    public class DYThinkingLog
    {
        //用来记录道具数量变化的日志发送

        public static HashSet<int> ItemChangeTrackCfg = new HashSet<int> { DYSpecialItemIdConstVal.GOLD, DYSpecialItemIdConstVal.Diamond };
        public static void UpdateChargeLog(int buyTypes, DYFF_PayItem  payItem)
        {
            var chargeTrack = new ThinkingChargeEventTrack();
            chargeTrack.SetVal("product_id", payItem.id);
            chargeTrack.SetVal("price", payItem.price);
            // first_purchase is true only when buyTypes is 1. Any other value, for example 2,
            // reports false.
            chargeTrack.SetVal("first_purchase", buyTypes == 1);
            // Runs before the attack value is read below, so current_atk is taken after this
            // update.
            Global.gApp.gSystemMgr.gPlayerAttrMgr.UpdateAttachment();
            chargeTrack.SetVal("current_stage", Global.gApp.gSystemMgr.gPassMgr.GetNextUsablePassId());
            chargeTrack.SetVal("current_atk", Global.gApp.gSystemMgr.gPlayerAttrMgr.GetAttrValue(DataMgr.AttrType.Attack));
            chargeTrack.SetVal("loginday", Global.gApp.gSystemMgr.gAFEventMgr.GetDay());
            chargeTrack.SendTracks();
            // After the event, the equipped weapon is written with UserSet. The price goes through
            // UserAdd instead of UserSet, so each purchase is added to the user property rather
            // than replacing it.
            UserUpWpnInfo();
            UserUpChargeInfo(buyTypes,payItem);
        }

        // 新增sdk 初始化完毕日志
        public static void UpdateSdk_init_finish()
        {
            var track = new ThinkngInitFinishTrack();
            track.SetVal("ThinkId", ThinkingAnalyticsAPI.GetDistinctId(string.Empty));
            track.SendTracks();
        }
        //新增 sdk 请求登录日志
        public static void Updatesdk_login_req(int logintype)
        {
            var track = new ThinkingloginReqTrack();
            track.SetVal("ThinkId", ThinkingAnalyticsAPI.GetDistinctId(string.Empty));
            track.SetVal("LoginType", logintype);
            track.SendTracks();
        }
        //新增sdk 登录回调
        public static void Updatesdk_login_callback(int loginType, bool result, int resCode)
        {
            var track = new ThinkLoginCallBackTrack();
            track.SetVal("ThinkId", ThinkingAnalyticsAPI.GetDistinctId(string.Empty));
            track.SetVal("LoginType", loginType);
            track.SetVal("Result", result);
            track.SetVal("ResCode", resCode);
            track.SendTracks();
        }

        public static void UpdateBattleStartLog()
        {
            // All battle logs share one stage_result field. A start sends 0, a normal end sends
            // the DYBattleResult cast to int, and UpdateBattleEndAdLog sends 4.
            UpdateBattleLog(0);
        }

        public static void UpdateBattleEndLog(DYBattleResult battleResult)
        {
            UpdateBattleLog((int)battleResult);
        }

        public static void UpdateBattleEndAdLog()
        {
            UpdateBattleLog(4);
        }

        public static void Update_User_Pass_Version()
        {
            // Reads the stored pass version string and sets it as a user property.
            // DYSDKMgr.AfterInit calls this.
            string val = Global.gApp.gSystemMgr.gMiscMgr.GetVal(GameConstVal.PassVersionType);
            Global.gApp.gSdkMgr.ThinkingSDKMgr.UserSet(new PassVersion(val).GetDynamicSuperProperties());
        }

        public static void Update_User_Login(int day)
        {
            Global.gApp.gSdkMgr.ThinkingSDKMgr.UserSet(new LoginDay(day).GetDynamicSuperProperties());
        }

        private static void UpdateBattleLog(int result)
        {
            // Needs an active battle scene, because PassInfo, CiTiaoMgr and, for Shock passes,
            // ShockMapMgr are all read from Global.gApp.CurBattleScene.
            var info = Global.gApp.CurBattleScene.PassInfo;
            //上报关卡开始

            var stageTrack = new ThinkingStageTrack();
            stageTrack.SetVal("stage_result", result);
            stageTrack.SetVal("stage_id", info.PassId);
            stageTrack.SetVal("play_times", Global.gApp.gSystemMgr.gPassMgr.GetBattleTimes(info.PassId));

            //上报武器数据
            var wpn = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();
            stageTrack.SetVal("role_weapon", wpn.Id);
            stageTrack.SetVal("weapon_rank", wpn.GetQuality());
            stageTrack.SetVal("weapon_lv", wpn.Lv);
            //上报复活次数

            stageTrack.SetVal("stage_revive", info.ResurrectionNum > 0);

            //上报装备信息

            float average = Global.gApp.gSystemMgr.gEquipMgr.GetWearEquipAverageRank();
            var eqlist = Global.gApp.gSystemMgr.gEquipMgr.GetEquippedList();
            stageTrack.SetVal("equip_count", eqlist.Count);
            stageTrack.SetVal("equip_lv", average);

            //上报宠物信息
            var robotMgr = Global.gApp.gSystemMgr.gRobotMgr;
            var crRobots = robotMgr.GetCombatRobots();
            stageTrack.SetVal("pet_num", crRobots.Count);
            for (int i = 0; i < crRobots.Count; i++)
            {
                // Uses SetValForce because the key is built at runtime. ThinkingStageTrack
                // predeclares pet_id1 to pet_id4, so with two robots pet_id3 and pet_id4 keep
                // their constructor defaults. A fifth robot would add pet_id5 instead of being
                // rejected.
                stageTrack.SetValForce("pet_id" + (i + 1), crRobots[i].GetRobotId());
            }
            stageTrack.SetVal("pet_atk", robotMgr.GetAttackForRole());
            stageTrack.SetVal("pet_lv", robotMgr.GetAverageLevel());
            stageTrack.SetVal("attr_atk", Global.gApp.gSystemMgr.gPlayerAttrMgr.GetAttrValue(DataMgr.AttrType.Attack));
            stageTrack.SetVal("stage_duration", info.GetPlayGameTime());

            //玩家资源上报
            stageTrack.SetVal("coins", Global.gApp.gGameItemFactory.GetItemCount(DYSpecialItemIdConstVal.GOLD));
            stageTrack.SetVal("diamonds", Global.gApp.gGameItemFactory.GetItemCount(DYSpecialItemIdConstVal.Diamond));
            stageTrack.SetVal("loginday", Global.gApp.gSystemMgr.gAFEventMgr.GetDay());
            //战斗内的词条
            List<int> ids = new List<int>();
            var citiaolist = Global.gApp.CurBattleScene.CiTiaoMgr.GetSelectedCiTiao();
            foreach (var ci in citiaolist)
            {
                ids.Add(ci.CiTiaoItem.id);
            }
            // Sends the whole list of selected entry ids. With none selected, an empty list is
            // sent.
            stageTrack.SetVal("citiao", ids);

            // Equipment positions 1 to 5 map to the five slots below. An empty slot returns null
            // and keeps the -1 defaults from the track constructor; for example, with no shoes
            // both shoes_id and shoes_lv stay -1.
            var helmet = Global.gApp.gSystemMgr.gEquipMgr.GetEquipByPos(1);
            var armor = Global.gApp.gSystemMgr.gEquipMgr.GetEquipByPos(2);
            var legarmor = Global.gApp.gSystemMgr.gEquipMgr.GetEquipByPos(3);
            var shoes = Global.gApp.gSystemMgr.gEquipMgr.GetEquipByPos(4);
            var energyringleft = Global.gApp.gSystemMgr.gEquipMgr.GetEquipByPos(5);
            if (helmet != null)
            {
                stageTrack.SetVal("helmet_id", helmet.GetGroupId());
                stageTrack.SetVal("helmet_lv", helmet.GetRank());
            }
            if (armor != null)
            {
                stageTrack.SetVal("armor_id", armor.GetGroupId());
                stageTrack.SetVal("armor_lv", armor.GetRank());
            }
            if (legarmor != null)
            {
                stageTrack.SetVal("legArmor_id", legarmor.GetGroupId());
                stageTrack.SetVal("legArmor_lv", legarmor.GetRank());
            }
            if (shoes != null)
            {
                stageTrack.SetVal("shoes_id", shoes.GetGroupId());
                stageTrack.SetVal("shoes_lv", shoes.GetRank());
            }
            if (energyringleft != null)
            {
                stageTrack.SetVal("energyringleft_id", energyringleft.GetGroupId());
                stageTrack.SetVal("energyringleft_lv", energyringleft.GetRank());
            }
            stageTrack.SetVal("camp_lv", Global.gApp.gSystemMgr.gCampsiteMgr.GetCampsiteSumLevel());

            //无限攀登关卡上报距离
            int distance = 0;
            // Only Shock passes measure distance. Every other pass type reports 0.
            if (info.GetPassType() == DataMgr.PassType.Shock)
            {
                distance = Global.gApp.CurBattleScene.ShockMapMgr.GetDistance();
            }
            stageTrack.SetVal("distance", distance);
            stageTrack.SendTracks();
            // Refreshes the equipped-weapon user property after each battle log.
            UserUpWpnInfo();
        }

        public static void UpdateWatchADLog(DYAdClickType adClickType, bool adfree)
        {
            var adTrack = new ThinkingADEventTrack();
            adTrack.SetVal("ad_type", "reward"); // 这个代码里就是 Reward 也没有其他广告类型了
            adTrack.SetVal("ad_free", adfree);
            adTrack.SetVal("ad_position", adClickType.ToString());
            adTrack.SetVal("login_day", Global.gApp.gSystemMgr.gAFEventMgr.GetDay());
            adTrack.SendTracks();
            UserUpWpnInfo();
        }

        public static void UpdateEquipUp(int id, int lv)
        {
            var eqTrack = new ThinkingUpdateEventTrack();
            eqTrack.SetVal("equip_id", id);
            // type 2 marks equipment and 1 marks weapons. A level-up puts the level in equip_rank
            // with equip_qua 0, while UpdateEquipRankUp reverses this, putting the rank in
            // equip_qua with equip_rank 0.
            eqTrack.SetVal("type", 2);
            eqTrack.SetVal("equip_rank", lv);
            eqTrack.SetVal("equip_qua", 0);
            eqTrack.SetVal("login_day", Global.gApp.gSystemMgr.gAFEventMgr.GetDay());
            eqTrack.SendTracks();
        }
        public static void UpdateEquipRankUp(int id, int rank)
        {
            var eqTrack = new ThinkingUpdateEventTrack();
            eqTrack.SetVal("equip_id", id);
            eqTrack.SetVal("type", 2);
            eqTrack.SetVal("equip_rank", 0);
            eqTrack.SetVal("equip_qua", rank);
            eqTrack.SetVal("login_day", Global.gApp.gSystemMgr.gAFEventMgr.GetDay());
            eqTrack.SendTracks();
        }

        public static void UpdateWeaponUp(int id, int lv)
        {
            var eqTrack = new ThinkingUpdateEventTrack();
            eqTrack.SetVal("equip_id", id);
            eqTrack.SetVal("type", 1);
            eqTrack.SetVal("equip_rank", lv);
            eqTrack.SetVal("equip_qua", 0);
            eqTrack.SetVal("login_day", Global.gApp.gSystemMgr.gAFEventMgr.GetDay());
            eqTrack.SendTracks();
        }

        //游戏物品减少
        public static void ReduceItem(DYItemDTO bT_ItemDTO)
        {
            // Item ids outside ItemChangeTrackCfg are dropped silently. The amount is forced
            // negative, so num 5 and num -5 both report -5.
            if (ItemChangeTrackCfg.Contains(bT_ItemDTO.itemId))
            {
                var track = new ThinkingItemChangeTrack();
                track.SetVal("amount", -System.Math.Abs(bT_ItemDTO.num));  // 道具变更数量 输入负数 -5
                track.SetVal("currency", bT_ItemDTO.itemId); //道具ID
                track.SetVal("change_reason", bT_ItemDTO.type);//变更原因 从枚举值取
                track.SetVal("after", bT_ItemDTO.after); // 该类道具变更后数量
                track.SendTracks();
            }

            
        }
        //游戏物品增加
        public static void AddItem(DYItemDTO bT_ItemDTO)
        {
            if (ItemChangeTrackCfg.Contains(bT_ItemDTO.itemId))
            {
                var track = new ThinkingItemChangeTrack();
                // Abs makes the amount positive whatever the sign of num passed in, so -5 reports
                // 5.
                track.SetVal("amount", System.Math.Abs(bT_ItemDTO.num));  // 道具变更数量 输入正数 5
                track.SetVal("currency", bT_ItemDTO.itemId); //道具ID
                track.SetVal("change_reason", bT_ItemDTO.type);//变更原因 从枚举值取
                track.SetVal("after", bT_ItemDTO.after); // 该类道具变更后数量
                track.SendTracks();
            }
        }

        //上报装备的武器信息
        public static void UserUpWpnInfo()
        {
            var wpn = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();
            // With no weapon equipped, no user property is written.
            if(wpn != null)
            {
                Global.gApp.gSdkMgr.ThinkingSDKMgr.UserSet(new WeaponInfo(wpn.Id, wpn.GetQuality(), wpn.Lv).GetDynamicSuperProperties());
            }
        }

        public static void UserUpChargeInfo(int buyTypes, DYFF_PayItem payItem)
        {
            // A null payItem skips the user-property update entirely.
            if (payItem != null)
            {
                Global.gApp.gSdkMgr.ThinkingSDKMgr.UserAdd(new ChargeInfo(payItem.price).GetDynamicSuperProperties());
            }
        }

        // 评论事件
        public static void RateEvent()
        {
            var ratetrack= new ThinkingRateEvent();          
            // The stage sent is the next usable pass, not a completed one.
            ratetrack.SetVal("current_stage", Global.gApp.gSystemMgr.gPassMgr.GetNextUsablePassId());
            ratetrack.SetVal("star_num", -1);   // 暂时只记录平台弹出。 评论接口无法取到结果
            ratetrack.SetVal("login_day", Global.gApp.gSystemMgr.gAFEventMgr.GetDay());
            ratetrack.SendTracks();
        }
        //抽卡事件
        //消耗钻石类别 DrawCard transform wpnEvolve
        public  static void LotteryEvent(string type, int costTicketNum, int costDiamondNum, string activityName)
        {
            var lotteryTrack = new ThinkingLotteryEvent();
            lotteryTrack.SetVal("type", type);
            lotteryTrack.SetVal("current_stage", Global.gApp.gSystemMgr.gPassMgr.GetNextUsablePassId());
            lotteryTrack.SetVal("login_day", Global.gApp.gSystemMgr.gAFEventMgr.GetDay());
            lotteryTrack.SetVal("costTicketNum", costTicketNum);
            // The diamond cost is sent under consume_num, and the ticket cost is sent under
            // costTicketNum.
            lotteryTrack.SetVal("consume_num", costDiamondNum);
            lotteryTrack.SetVal("activity_name", activityName);
            lotteryTrack.SendTracks();
        }
        //塔斗日志
        public static void TowerPvP(int season, int stage, int duan, int rank, int score ,int times)
        {
            var towerPkTrack = new ThinkingTowerPvPEvent();
            towerPkTrack.SetVal("season", season);
            towerPkTrack.SetVal("stage", stage);
            // duan is reported under the key lv, and score under farthest, to match the keys
            // declared in ThinkingTowerPvPEvent.
            towerPkTrack.SetVal("lv", duan);
            towerPkTrack.SetVal("rank", rank);
            towerPkTrack.SetVal("farthest", score);
            towerPkTrack.SetVal("times", times);
            towerPkTrack.SetVal("login_day", Global.gApp.gSystemMgr.gAFEventMgr.GetDay());
            towerPkTrack.SendTracks();

        }
    }
}
