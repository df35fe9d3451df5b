/*
 * Maps a pay item's cfg category to what happens after that item is bought. BuySucessActs pairs
 * each category id with a manager handler and a message id. OnBuySucessCallBack runs after every
 * successful purchase in DYChargeSDKMgr. It runs the matching handler, broadcasts that handler's
 * message, and then always broadcasts BuyProductSucess. Categories without an entry get only the
 * general broadcast.
 */
using System.Collections.Generic;

namespace MELVILIX.SDK
{
    /// <summary>
    /// Pairs the message broadcast after a purchase in one category with the handler that receives
    /// the pay item id.
    /// </summary>
    public struct SucessActDetails
    {
        public int MsgID;
        public System.Action<int> Action;
        public SucessActDetails(int msgID, System.Action<int> action)
        {
            MsgID = msgID;
            Action = action;
        }
    }

    public class DYProductCfg
    {
        /// <summary>
        /// Category ids compared with DYFF_PayItem.cfg. They must be unique, because they are
        /// dictionary keys and a duplicate makes the static initializer throw.
        /// </summary>
        private static int ShopDimond = 10001; //兑换钻石
        private static int ChapterGiftPack = 11001; //章节礼包
        private static int FirstChargeGift = 12001; //首付
        public static int PassRewardToken = 13001; //BattlePass
        private static int TriggerGiftPack = 14001; //触发礼包
        private static int PiggyBankGiftPack = 16001; //小猪存钱罐
        private static int DailyPack = 15001; //每日礼包
        private static int MonthCard = 17001; //月卡
        private static int WeaponPay = 18001; // 武器付费
        public static int LotteryEvent = 19001; // 限时彩票付费
        public static int BiweeklyToken = 20001; // 储值奖励
        public static int HeroDraw = 21001; // 英雄门票
        public static int LimitedTimeGiftPack = 22001; // 限时礼包
        public static int HeroPay = 23001; // 英雄付费



        private static System.Action<int> OnBuyProduct;

        /// <summary>
        /// Static field initializers run in textual order, so the ids above are set before this
        /// dictionary is built. Moving it above them would make every key 0 and the initializer
        /// throw.
        /// </summary>
        public static Dictionary<int, SucessActDetails> BuySucessActs = new Dictionary<int, SucessActDetails>()
        {
                            { ShopDimond, new SucessActDetails(MsgIds.BuyDimond, MELVILIX.DataMgr.DYShopMgr.OnPurchasedSucceed) },
                            { ChapterGiftPack, new SucessActDetails(MsgIds.BuyChapterGiftPackProductSucess,MELVILIX.DataMgr.DYPassGiftMgr.OnPurchasedSucceed)},
                            { FirstChargeGift, new SucessActDetails(MsgIds.BuyFirstChargeGiftProductSucess,MELVILIX.DataMgr.DYFirstChargeGiftMgr.OnPurchasedSucceed)},
                            { PassRewardToken, new SucessActDetails(MsgIds.BuyPassRewardTokenProductSucess,MELVILIX.DataMgr.DYBattlePassMgr.OnBuyProductSucess)},
                            { TriggerGiftPack, new SucessActDetails(MsgIds.BuyTriggerGiftPackProductSucess,MELVILIX.DataMgr.DYTriggerGiftPackMgr.OnBuyProductSucess)},
                            { PiggyBankGiftPack, new SucessActDetails(MsgIds.PiggyBankPaySuccess,MELVILIX.DataMgr.DYPiggyBankMgr.OnBuyPiggyBankCSuccess) } ,
                            { MonthCard, new SucessActDetails(MsgIds.BuyMonthCardSucess,MELVILIX.DataMgr.DYMonthCardMgr.OnBuyProductSucess) },
                            { DailyPack, new SucessActDetails(MsgIds.BuyDailyPack,MELVILIX.DataMgr.DYDailyPackMgr.OnBuyProductSucess) },
                            { WeaponPay, new SucessActDetails(MsgIds.BuyWeaponPay,MELVILIX.DataMgr.DYWeaponPayMgr.OnBuyProductSucess) },
                            { LotteryEvent, new SucessActDetails(MsgIds.BuyLotteryEventProductSucess,MELVILIX.DataMgr.DYLotteryDataMgr.OnBuyProductSucess) },
                            { BiweeklyToken, new SucessActDetails(MsgIds.BuyBiweeklyTokenProductSucess, MELVILIX.DataMgr.DYBiweeklyTokenMgr.OnBuyProductSucess) },
                            { HeroDraw, new SucessActDetails(MsgIds.BuyHeroTicketsProductSucess, MELVILIX.DataMgr.DYHeroDrawMgr.OnBuyProductSucess) },
                            { LimitedTimeGiftPack, new SucessActDetails(MsgIds.BuyLimitedTimeGiftPackProductSucess, MELVILIX.DataMgr.DYActivityPurchaseMgr.OnBuyProductSucess) },
                            { HeroPay, new SucessActDetails(MsgIds.BuyHeroProductSucess, MELVILIX.DataMgr.DYHeroMgr.OnBuyProductSucess) },
        };

        /// <summary>
        /// payItem must be non-null. A category's handler runs before its own message is broadcast,
        /// and the general BuyProductSucess broadcast always comes last.
        /// </summary>
        public static void OnBuySucessCallBack(DYFF_PayItem payItem)
        {
            //特定缓存
            if (BuySucessActs.ContainsKey(payItem.cfg))
            {
                // The handler receives the pay item id rather than the category, so it can tell
                // apart items within its category.
                BuySucessActs[payItem.cfg].Action?.Invoke(payItem.id);
                Global.gApp.gMsgDispatcher.Broadcast(BuySucessActs[payItem.cfg].MsgID, payItem.id);
            }
            OnBuyProduct?.Invoke(payItem.id);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.BuyProductSucess, payItem.id);
        }
    }

}
