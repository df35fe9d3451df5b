using System.Linq;
using MELVILIX;
using MELVILIX.DataMgr;
using UnityEngine;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>The flying chess board, the exchange shop and the recharge rewards, opened from the main panel.</summary>
    public class EventShopTests
    {
        const int Gold = 7001, Diamond = 7002, Dice = 9202, Coin = 9203;

        static DYFlyingChessMgr Chess => Global.gApp.gSystemMgr.gFlyingChessMgr;
        static DYActivityExchangeItemMgr Shop => Global.gApp.gSystemMgr.gActivityExchangeItemMgr;
        static DYContinuousRechargeMgr DailyRecharge => Global.gApp.gSystemMgr.gContinuousRechargeMgr;
        static DYCumulativeRechargeMgr TotalRecharge => Global.gApp.gSystemMgr.gCumulativeRechargeMgr;

        static Vector3 GridPosition(int lattice) =>
            Object.FindObjectsOfType<FlyingChessUI_Grid_Logic>()
                .Single(g => g.gameObject.activeInHierarchy && g.FlyChessItemItem.lattice == lattice).transform.position;

        static Vector3 PiecePosition => Start.Boot.Find("FlyingChessUI(Clone)/m_chessman").transform.position;

        /// <summary>The exchange shop's row whose reward is the given item.</summary>
        static QuestChangeUI_exchange ShopRow(int rewardId) =>
            Object.FindObjectsOfType<QuestChangeUI_exchange>()
                .Single(r => r.gameObject.activeInHierarchy && r.itemNode.rectTransform.GetComponentInChildren<ItemIconNode>()?.ItemId == rewardId);

        /// <summary>The reward icon of a daily-recharge day cell.</summary>
        static GameObject RewardIcon(string node) =>
            Start.Boot.Find("RechargeWelfareUI(Clone)/" + node).GetComponentInChildren<ItemIconNode>().ItemBg.gameObject;

        /// <summary>The reward icon of the grand-total tier row that pays the given item.</summary>
        static GameObject TierIcon(int rewardId) =>
            Object.FindObjectsOfType<RechargeWelfareUI_TotalRechargeRewardItem>()
                .Where(r => r.gameObject.activeInHierarchy)
                .Select(r => r.GetComponentInChildren<ItemIconNode>())
                .Single(n => n != null && n.ItemId == rewardId).ItemBg.gameObject;

        [Fact]
        public void ADiceRollMovesThePieceAndGrantsTheSquaresReward()
        {
            string dir = GameRun.NewDataDir();
            int landed;
            using (var game = GameRun.BootToMainPanel(dir))
            {
                GameRun.Click("SignInUI(Clone)/m_CloseBtn");
                GameRun.Click("NMainUi(Clone)/m_FlyingChess");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("FlyingChessUI(Clone)"), 5));
                var cycle = Global.gApp.gGameData.FlyChessCycle.Get(Chess.InvalidFlyChessCycleItem.id);
                Assert.Equal(Dice, cycle.Consumeitme[0]);

                // The event's first sight put the piece on the start square and gave its dice.
                Assert.Equal(1, Chess.GetNowLattice());
                Assert.Equal(cycle.Initialitme[1], Items.GetItemCount(Dice));
                Assert.Equal(cycle.Initialitme[1].ToString(), GameRun.TextAt("FlyingChessUI(Clone)/m_OnceCostTxt"));
                Assert.Equal(GridPosition(1), PiecePosition);

                // One roll: a die goes, the piece moves 1 to 6 squares along the board and the
                // square it lands on pays its level-1 reward.
                double gold0 = Items.GetItemCount(Gold), diamonds0 = Items.GetItemCount(Diamond);
                Random.InitState(1); // the die shows 2: square 3, once a type 0 square that never ended the throw
                GameRun.Click("FlyingChessUI(Clone)/m_OnceBtn");
                Assert.Equal(cycle.Initialitme[1] - 1, Items.GetItemCount(Dice));
                Assert.Equal(1, Chess.GetCount());
                landed = Chess.GetNowLattice();
                Assert.Equal(3, landed);
                Assert.Equal(Enumerable.Range(2, landed - 1), Chess.FlyingChessPassGrids.Select(g => g.Grid));
                var square = Global.gApp.gGameData.FlyChessItem.Get(landed);
                int rewardId = (int)square.lv1Reward[0];
                Assert.Equal(gold0 + (rewardId == Gold ? square.lv1Reward[1] : 0), Items.GetItemCount(Gold));
                Assert.Equal(diamonds0 + (rewardId == Diamond ? square.lv1Reward[1] : 0), Items.GetItemCount(Diamond));
                Assert.Equal(0, Chess.GetRound());

                // The board shows the walk: the piece ends on the landed square, the die count is
                // refreshed and the button comes back.
                var button = Start.Boot.Find("FlyingChessUI(Clone)/m_OnceBtn").GetComponent<UnityEngine.UI.Button>();
                Assert.False(button.enabled);
                Assert.True(game.RunUntil(() => button.enabled, 15));
                Assert.Equal(GridPosition(landed), PiecePosition);
                Assert.Equal((cycle.Initialitme[1] - 1).ToString(), GameRun.TextAt("FlyingChessUI(Clone)/m_OnceCostTxt"));
                game.Run(3); // a reward popup closes

                // Without dice the roll is refused and says why; the piece stays.
                Items.ReduceItem(DYItemDTO.CreateItemDto(Dice, Items.GetItemCount(Dice), DYBehaviorTypeConstVal.Eevent_FlyChess));
                GameRun.Click("FlyingChessUI(Clone)/m_OnceBtn");
                Assert.Equal(landed, Chess.GetNowLattice());
                Assert.Equal(1, Chess.GetCount());
                Assert.True(game.RunUntil(() => Start.Boot.Screen().Contains("Not enough dice"), 5));
                game.Run(0.2);

                // The throw has ended: the back tap closes the board.
                GameRun.Click("FlyingChessUI(Clone)/m_btn_back");
                Assert.True(game.RunUntil(() => !GameRun.PanelOpen("FlyingChessUI(Clone)"), 5));
            }

            // Saved: the next start puts the piece back on the landed square.
            using (var again = new GameRun(dir))
            {
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("CommonUI(Clone)")));
                Assert.Equal(landed, Chess.GetNowLattice());
                Assert.Equal(1, Chess.GetCount());
                Assert.Equal(0, Items.GetItemCount(Dice));
            }
        }

        [Fact]
        public void TheExchangeShopSellsForEventCoinsAndRefusesWhenShort()
        {
            string dir = GameRun.NewDataDir();
            using (var game = GameRun.BootToMainPanel(dir))
            {
                GameRun.Click("SignInUI(Clone)/m_CloseBtn");
                // The shop is the second tab of the event's quest list, opened from the wheel.
                GameRun.Click("NMainUi(Clone)/m_Turntable");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("LuckTurntableUI(Clone)"), 5));
                GameRun.Click("LuckTurntableUI(Clone)/m_btnTask");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("QuestChangeUI(Clone)"), 5));
                Assert.True(GameRun.PanelOpen("QuestChangeUI(Clone)/m_BtnNode"));
                GameRun.Click("QuestChangeUI(Clone)/m_Exchange");
                Assert.True(GameRun.PanelOpen("QuestChangeUI(Clone)/m_ExchangeNode"));
                Assert.DoesNotContain(Object.FindObjectsOfType<QuestChangeUI_task>(), t => t.gameObject.activeInHierarchy);

                var goldOffer = Global.gApp.gGameData.Event_ExchangeItem.Get(1);
                var gemOffer = Global.gApp.gGameData.Event_ExchangeItem.Get(2);
                Assert.Equal(new[] { Coin, 10 }, goldOffer.cost);
                Assert.Equal("5/5", ShopRow(Gold).txt_Num.text.text);
                Assert.False(Shop.IsRed());

                // Fifteen coins from the event: the quest tab's first-day login pays them with
                // its ticket.
                GameRun.Click("QuestChangeUI(Clone)/m_Quest");
                var login = Object.FindObjectsOfType<QuestChangeUI_task>()
                    .Single(t => t.gameObject.activeInHierarchy && t.Title.text.text == "Log in on 1 day(s)");
                Assert.Contains(login.rewardNode.rectTransform.GetComponentsInChildren<ItemIconNode>(), n => n.ItemId == Coin);
                Assert.True(UnityEngine.UI.ClickDispatcher.Click(login.btn_collect.gameObject));
                Assert.Equal(15, Items.GetItemCount(Coin));
                Assert.True(Shop.IsRed());

                // One gold offer is bought, its coins go, the gold comes and the row counts it.
                GameRun.Click("QuestChangeUI(Clone)/m_Exchange");
                double gold0 = Items.GetItemCount(Gold), diamonds0 = Items.GetItemCount(Diamond);
                Assert.True(UnityEngine.UI.ClickDispatcher.Click(ShopRow(Gold).btn_buy.gameObject));
                Assert.Equal(5, Items.GetItemCount(Coin));
                Assert.Equal(gold0 + DYDropMgr.DropGoldCount(Gold, goldOffer.reward[1]), Items.GetItemCount(Gold));
                Assert.Equal("4/5", ShopRow(Gold).txt_Num.text.text);
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("CommonGetItemUI(Clone)"), 5));
                double gold1 = Items.GetItemCount(Gold);

                // Five coins are short of both offers: the taps buy nothing.
                Assert.True(UnityEngine.UI.ClickDispatcher.Click(ShopRow(Gold).btn_buy.gameObject));
                Assert.True(UnityEngine.UI.ClickDispatcher.Click(ShopRow(Diamond).btn_buy.gameObject));
                Assert.Equal(5, Items.GetItemCount(Coin));
                Assert.Equal(gold1, Items.GetItemCount(Gold));
                Assert.Equal(diamonds0, Items.GetItemCount(Diamond));
                Assert.Equal("4/5", ShopRow(Gold).txt_Num.text.text);
                Assert.Equal("1/1", ShopRow(Diamond).txt_Num.text.text);
                Assert.False(Shop.IsRed());
                game.Run(0.2);
            }

            // Saved: the next start still counts the one bought offer.
            using (var again = new GameRun(dir))
            {
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("CommonUI(Clone)")));
                Assert.Equal("4/5", Shop.GetExchangeCurCountStr(Global.gApp.gGameData.Event_ExchangeItem.Get(1)));
                Assert.Equal(5, Items.GetItemCount(Coin));
            }
        }

        [Fact]
        public void RechargeRewardsBecomeClaimableOnlyAfterAPaidPurchase()
        {
            using var game = GameRun.BootToMainPanel();
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            int daily = DailyRecharge.NowActiveId, total = TotalRecharge.NowActiveId;
            Assert.Equal(0.99f, Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPrice(Global.gApp.gGameData.DailyRecharge.Get(1).PayId));

            GameRun.Click("NMainUi(Clone)/m_RechargeWelfare");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("RechargeWelfareUI(Clone)"), 5));
            Assert.Equal("Recharged on 0 day(s)", GameRun.TextAt("RechargeWelfareUI(Clone)/m_DailyRechargeGrandTotalDay"));
            // Each of the seven day cells has its day's row: none is claimed yet.
            for (int day = 1; day <= 7; day++)
            {
                Assert.Equal($"Recharged on {day} day(s)", GameRun.TextAt($"RechargeWelfareUI(Clone)/m_DailyRechargeDay{day}/DayTip"));
                Assert.False(GameRun.PanelOpen($"RechargeWelfareUI(Clone)/m_DailyRechargeDay{day}/Rewarditem/ItemNode/ItemReceived"));
            }

            // Nothing paid yet: the first day's reward and the first tier refuse a tap.
            double diamonds0 = Items.GetItemCount(Diamond), gold0 = Items.GetItemCount(Gold);
            Assert.True(UnityEngine.UI.ClickDispatcher.Click(RewardIcon("m_DailyRechargeDay1")));
            Assert.Equal(diamonds0, Items.GetItemCount(Diamond));
            Assert.False(DailyRecharge.IsCanRedemptionRewards(daily.ToString(), 1));
            GameRun.Click("RechargeWelfareUI(Clone)/m_tap_2");
            Assert.False(TotalRecharge.IsCanRedemptionRewards(total.ToString(), 1));
            Assert.True(UnityEngine.UI.ClickDispatcher.Click(TierIcon(Gold)));
            Assert.Equal(gold0, Items.GetItemCount(Gold));

            // The panel's recharge button leads to the diamond shop. Unpaid, the pack counts for
            // nothing.
            GameRun.Click("RechargeWelfareUI(Clone)/m_TotalRechargeGoRechargeBtn");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("ShopUI(Clone)"), 5));
            var pack = Object.FindObjectsOfType<DiamondSaleNode_diamondSale>()
                .Single(t => t.gameObject.activeInHierarchy && t.DiamondsSale != null);
            Assert.True(UnityEngine.UI.ClickDispatcher.Click(pack.gameObject));
            Assert.True(game.RunUntil(() => Start.Boot.Screen().Contains("Purchase failed"), 5));
            game.Run(0.5);
            Assert.Equal(diamonds0, Items.GetItemCount(Diamond));
            Assert.False(DailyRecharge.IsRed());
            Assert.False(TotalRecharge.IsRed());

            // Paid: today reaches the day's 0.99 and the total the first tier's, not the second's.
            GameRun.Paid(() =>
            {
                Assert.True(UnityEngine.UI.ClickDispatcher.Click(pack.gameObject));
                Assert.True(game.RunUntil(() => Items.GetItemCount(Diamond) > diamonds0, 5));
            });
            Assert.Equal(1, DailyRecharge.CurActivityDto().ContinuousDay);
            Assert.True(DailyRecharge.IsCanRedemptionRewards(daily.ToString(), 1));
            Assert.False(DailyRecharge.IsCanRedemptionRewards(daily.ToString(), 2));
            Assert.True(TotalRecharge.IsCanRedemptionRewards(total.ToString(), 1));
            Assert.False(TotalRecharge.IsCanRedemptionRewards(total.ToString(), 2));

            // Back on the main panel the rewards are claimed from the recharge panel.
            GameRun.Click("CommonUI(Clone)/m_combat/icon");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("NMainUi(Clone)/m_RechargeWelfare"), 5));
            Assert.True(GameRun.PanelOpen("NMainUi(Clone)/m_RechargeWelfareRP"));
            GameRun.Click("NMainUi(Clone)/m_RechargeWelfare");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("RechargeWelfareUI(Clone)"), 5));
            Assert.Equal("Recharged on 1 day(s)", GameRun.TextAt("RechargeWelfareUI(Clone)/m_DailyRechargeGrandTotalDay"));
            double diamonds1 = Items.GetItemCount(Diamond), gold1 = Items.GetItemCount(Gold);
            var day1 = Global.gApp.gGameData.DailyRecharge.Get(1);
            Assert.True(UnityEngine.UI.ClickDispatcher.Click(RewardIcon("m_DailyRechargeDay1")));
            Assert.Equal(diamonds1 + day1.Reward[1], Items.GetItemCount(Diamond));
            Assert.True(GameRun.PanelOpen("RechargeWelfareUI(Clone)/m_DailyRechargeDay1/Rewarditem/ItemNode/ItemReceived"));
            Assert.False(DailyRecharge.IsCanRedemptionRewards(daily.ToString(), 1));

            GameRun.Click("RechargeWelfareUI(Clone)/m_tap_2");
            var tier1 = Global.gApp.gGameData.GrandTotalRecharge.Get(1);
            Assert.True(UnityEngine.UI.ClickDispatcher.Click(TierIcon(Gold)));
            Assert.Equal(gold1 + DYDropMgr.DropGoldCount(Gold, tier1.Reward[1]), Items.GetItemCount(Gold));
            Assert.False(TotalRecharge.IsRed());
        }
    }
}
