using System;

namespace MELVILIX
{
    /// <summary>
    /// System ids used as keys into UnlockSystemData. An id of zero or below always counts as
    /// unlocked.
    /// </summary>
    public class DYUnlockSystemUtils
    {
        public static int None = 0;
        /// <summary>
        /// 主界面
        /// </summary>
        public const int MainUi = 1;

        /// <summary>
        /// 武器
        /// </summary>
        public const int Weapon = 100;

        /// <summary>
        /// 装备
        /// </summary>
        public const int Equip = 200;

        /// <summary>
        /// 机器人
        /// </summary>
        public const int Robot = 300;

        /// <summary>
        /// 商城
        /// </summary>
        public const int Shop = 400;

        /// <summary>
        /// 商城获取装备
        /// </summary>
        public const int ShopEquip = 401;

        /// <summary>
        /// 挑战
        /// </summary>
        public const int Challenge = 501;

        /// <summary>
        /// 机器人试用
        /// </summary>
        public const int TowerPvp = 601;

        /// <summary>
        /// 离线收益
        /// </summary>
        public const int OfflineEarning = 901;

        /// <summary>
        /// 签到
        /// </summary>
        public const int SignIn = 902;

        /// <summary>
        /// 日常任务
        /// </summary>
        public const int DailyQuests = 903;

        /// <summary>
        /// 月卡
        /// </summary>
        public static int MonthCard = 908;

        /// <summary>
        /// 存钱罐
        /// </summary>
        public static int PiggyBank = 907;

        /// <summary>
        /// 通行证
        /// </summary>
        public const int BattlePass = 904;

        /// <summary>
        /// 首充礼包
        /// </summary>
        public const int FirstChargeGift = 905;

        /// <summary>
        /// 每日特惠礼包
        /// </summary>
        public static int DailyPack = 909;

        /// <summary>
        /// 7日任务
        /// </summary>
        public static int SevenQuest = 910;

        /// <summary>
        /// 进入战斗(死亡和切换武器)
        /// </summary>
        public const int EnterBattle = 906;

        /// <summary>
        /// 抽奖
        /// </summary>
        public static int LotterDraw = 912;

        /// <summary>
        /// 降落伞
        /// </summary>
        public static int Parachute = 913;

        /// <summary>
        /// 双周
        /// </summary>
        public const int BiweeklyToken = 914;

        /// <summary>
        /// 英雄抽卡
        /// </summary>
        public const int HeroDraw = 915;

        /// <summary>
        /// 英雄驻扎
        /// </summary>
        public const int Campsite = 916;

        /// <summary>
        /// 英雄驻扎广告
        /// </summary>
        public const int CampsiteAD = 917;

        /// <summary>
        /// 背包系统
        /// </summary>
        public const int BagSystem = 918;
        /// <summary>
        /// Jump targets of DYJumpPage (sysid) that have no unlock id above: the shop's pack page,
        /// the endless pass rewards, the mail box and the jump straight into the next battle.
        /// </summary>
        public const int ShopPack = 402;
        public const int EndlessPass = 502;
        public const int Mail = 911;
        public const int Skip = 921;

        public static DYUnlockSystemItem GetUnlockSystemItem(int system)
        {
            return Global.gApp.gGameData.UnlockSystemData.Get(system);
        }

        /// <summary>
        /// Returns 0 when the row is missing or Unlock has fewer than two entries. Otherwise it
        /// converts the second entry.
        /// </summary>
        public static float GetUnlockConditionValue(int system)
        {
            var itemData = Global.gApp.gGameData.UnlockSystemData.Get(system);
            if (null == itemData || itemData.Unlock.Length < 2)
            {
                return 0;
            }

            return EZMath.IDFloatToInt(itemData.Unlock[1]);
        }

        /// <summary>
        /// 某个系统是否开启,isTips 是否飘字提示
        /// </summary>
        /// <param name="system"></param>
        /// <returns></returns>
        public static bool IsUnlockSystem(int system, bool isTips = false)
        {
            // None and any negative id skip the lookup and count as open.
            if (system <= 0)
            {
                return true;
            }

            var itemData = Global.gApp.gGameData.UnlockSystemData.Get(system);
            // A system with no table row is treated as open, not locked.
            if (null == itemData)
            {
                return true;
            }

            if (!Global.gApp.gFilterFactory.Filter(itemData.Unlock))
            {
                // The robot system stays open once the player owns at least one robot, even if its
                // condition fails. No tip is shown in that case.
                if (system == Robot)
                {
                    if (Global.gApp.gSystemMgr.gRobotMgr.HaveRobotCount() > 0)
                    {
                        return true;
                    }
                }

                // A tip is broadcast only when the condition fails and isTips is set.
                if (isTips)
                {
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, Global.gApp.gFilterFactory.GetUnFinishTips(itemData.Unlock, itemData.unlockTips));
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// 系统开启条件tips
        /// </summary>
        /// <param name="system">系统id</param>
        /// <param name="withTips">是否返回开启tips</param>
        /// <param name="shortTips">是否返回开启短tips</param>
        /// <returns></returns>
        public static string UnlockSystemTips(int system, bool withTips = false, bool shortTips = false)
        {
            var itemData = Global.gApp.gGameData.UnlockSystemData.Get(system);
            if (null == itemData)
            {
                return String.Empty;
            }

            if (!Global.gApp.gFilterFactory.Filter(itemData.Unlock))
            {
                // shortTips matters only when withTips is set. It picks SourceUnlockTips over
                // unlockTips.
                if (withTips)
                {
                    int tips = shortTips ? itemData.SourceUnlockTips : itemData.unlockTips;
                    return Global.gApp.gFilterFactory.GetUnFinishTips(itemData.Unlock, tips);
                }

                return Global.gApp.gFilterFactory.GetUnFinishTips(itemData.Unlock);
            }

            return String.Empty;
        }
    }
}
