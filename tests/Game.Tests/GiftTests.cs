/*
 * Plays the battle pass and the monthly card through their panels, comparing item counts read
 * before and after each click. The battle-pass test wins the first pass through
 * ChallengeTests.LeaveTheFirstPassWon. It then claims tier 1's free reward and shows that tier 2
 * and the paid track give nothing. Last, it boots a second GameRun on the same data folder to see
 * the claim was saved. The monthly-card test shows an unpaid purchase failing, then a purchase
 * inside GameRun.Paid granting the card's diamonds and exactly one daily reward. Expected amounts
 * come from Global.gApp.gGameData rows, not from fixed numbers.
 */
using System.Linq;
using MELVILIX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>The battle pass and the monthly card, opened from the main panel's left icons.</summary>
    public class GiftTests
    {
        const int Gold = 7001, Diamond = 7002;

        /// <summary>
        /// Single throws when no active tier item, or more than one, carries the id, so the test
        /// fails at once if the panel hides a tier or lists it twice.
        /// </summary>
        static BattlePassReward_PassItem Tier(int id) =>
            Object.FindObjectsOfType<BattlePassReward_PassItem>()
                .Single(t => t.gameObject.activeInHierarchy && t.PassItemCfg?.id == id);

        [Fact]
        public void WinningThePassUnlocksTheBattlePassFreeTierWhileThePaidTierStaysLocked()
        {
            // Kept in dir so the second GameRun below boots onto the state the first one saved.
            string dir = GameRun.NewDataDir();
            // Declared outside the first using block so the restart block can still read row.id.
            var row = default(DYFF_BattlePassItem);
            double gold;
            using (var game = new GameRun(dir))
            {
                // Before any pass is won the system is closed; winning the first pass is what
                // opens it and raises the red dot.
                Assert.False(Global.gApp.gSystemMgr.gBattlePassMgr.SystemIsOpen());
                ChallengeTests.LeaveTheFirstPassWon(game);

                // Pass 1 cleared: the battle pass opens with its first tier (condition 1) reached.
                Assert.True(Global.gApp.gSystemMgr.gBattlePassMgr.IsShowRed());
                GameRun.Click("NMainUi(Clone)/m_BattlePass");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("BattlePassReward(Clone)"), 5));
                // Config row 1 is tier 1; its freeReward entry feeds the expected gold below.
                row = Global.gApp.gGameData.BattlePass.Get(1);
                Assert.Equal("1", GameRun.TextAt("BattlePassReward(Clone)/m_CurPassText"));
                // An active chapterBgClose marks a tier that is not reached: tier 1 is uncovered
                // and tier 2 is still covered.
                Assert.False(Tier(1).chapterBgClose.gameObject.activeSelf);
                Assert.True(Tier(2).chapterBgClose.gameObject.activeSelf);

                // The free reward of tier 1 comes once.
                gold = Items.GetItemCount(Gold);
                double diamonds = Items.GetItemCount(Diamond);
                // The expected gain is DropGoldCount applied to the second freeReward entry, the
                // same figure a claim of this reward adds.
                double freeGold = MELVILIX.DataMgr.DYDropMgr.DropGoldCount(Gold, row.freeReward[1]);
                // The count changes on the click itself, before the reward popup appears.
                Assert.True(ClickDispatcher.Click(Tier(1).ItemNodeFree.gameObject));
                Assert.Equal(gold + freeGold, Items.GetItemCount(Gold));
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("CommonGetItemUI(Clone)"), 5));
                // A second click on the same free node must leave gold unchanged, which proves the
                // reward is granted once.
                Assert.True(ClickDispatcher.Click(Tier(1).ItemNodeFree.gameObject));
                Assert.Equal(gold + freeGold, Items.GetItemCount(Gold));
                Assert.False(Global.gApp.gSystemMgr.gBattlePassMgr.IsShowRed());
                // From here on, gold holds the claimed amount for the later checks and for the
                // restart block.
                gold += freeGold;

                // Tier 2 is not reached yet: its free reward does not come.
                Assert.True(ClickDispatcher.Click(Tier(2).ItemNodeFree.gameObject));
                Assert.Equal(diamonds, Items.GetItemCount(Diamond));
                var dto = Global.gApp.gSystemMgr.gBattlePassMgr.GetPassItemDTOById(1);
                // In these asserts GetRewardDTO(0) is read for free-track claims, and
                // GetRewardDTO(1) for the token and paid claims.
                Assert.False(dto.GetRewardDTO(0).IsReceives(2));

                // The paid reward offers the token; the store answers unpaid and nothing comes.
                Assert.True(ClickDispatcher.Click(Tier(1).ItemNodePaid.gameObject));
                // Without the token, a paid reward opens the buy-token node instead of granting
                // anything.
                Assert.True(GameRun.PanelOpen("BattlePassReward(Clone)/m_BuyTokenNode"));
                GameRun.Click("BattlePassReward(Clone)/m_PaidBuyTokenSure");
                Assert.True(game.RunUntil(() => Start.Boot.Screen().Contains("Purchase failed"), 5));
                // A short extra run lets any late purchase callback land before the asserts that
                // nothing changed.
                game.Run(0.3);
                Assert.False(dto.GetRewardDTO(1).IsBuyToken());
                Assert.False(dto.GetRewardDTO(1).IsReceives(row.id));
                Assert.Equal(diamonds, Items.GetItemCount(Diamond));
                Assert.Equal(gold, Items.GetItemCount(Gold));
            }

            // Saved: on the next start tier 1's free reward stays claimed and does not come again.
            using (var again = new GameRun(dir))
            {
                // A whole boot gets 30 seconds, against 5 for a single panel, and waits for both
                // the main panel and the top bar.
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("NMainUi(Clone)") && GameRun.PanelOpen("CommonUI(Clone)"), 30));
                again.Run(0.5);
                // Read back from the save: tier row.id's free reward is still marked as received.
                Assert.True(Global.gApp.gSystemMgr.gBattlePassMgr.GetPassItemDTOById(1).GetRewardDTO(0).IsReceives(row.id));
                Assert.Equal(gold, Items.GetItemCount(Gold));
                Assert.False(Global.gApp.gSystemMgr.gBattlePassMgr.IsShowRed());
            }
        }

        [Fact]
        public void TheMonthlyCardGrantsNothingUnpaidAndItsDiamondsAndDailyRewardWhenPaid()
        {
            // The boot leaves the sign-in popup open, so it is closed before the main panel's icon
            // is clicked.
            using var game = GameRun.BootToMainPanel();
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            GameRun.Click("NMainUi(Clone)/m_monthlycard");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("MonthCardUi(Clone)"), 5));
            // Row 1001 gives the card's purchase reward and its dailyreward amount.
            var card = Global.gApp.gGameData.MonthlyCard.Get(1001);
            var cards = Global.gApp.gSystemMgr.gMonthCardMgr;
            double diamonds = Items.GetItemCount(Diamond);

            // No store: the purchase fails and the card stays unbought.
            GameRun.Click("MonthCardUi(Clone)/m_DiamondBuyBtn");
            Assert.True(game.RunUntil(() => Start.Boot.Screen().Contains("Purchase failed"), 5));
            game.Run(0.3);
            // IsExistCommonMonthCard is the ownership check; false means the failed purchase left
            // no card.
            Assert.False(cards.IsExistCommonMonthCard());
            Assert.Equal(diamonds, Items.GetItemCount(Diamond));

            // The test's own word makes it paid: the card's diamonds come and it runs 30 days.
            GameRun.Paid(() =>
            {
                // The click and the wait both sit inside the Paid action, so the card appears
                // while purchases are answered as paid.
                GameRun.Click("MonthCardUi(Clone)/m_DiamondBuyBtn");
                Assert.True(game.RunUntil(() => cards.IsExistCommonMonthCard(), 5));
            });
            // The purchase grants card.reward at once; the daily amount is claimed separately
            // below.
            Assert.Equal(diamonds + card.reward, Items.GetItemCount(Diamond));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("MonthCardUi(Clone)/m_DiamondReceiveBtn"), 5));
            Assert.Equal("Claim", GameRun.TextAt("MonthCardUi(Clone)/m_DiamondReceiveBtn/m_DiamondReceiveBtnText"));

            // Today's reward once.
            GameRun.Click("MonthCardUi(Clone)/m_DiamondReceiveBtn");
            // The total is start + reward + dailyreward; for example 100 + 300 + 10 gives 410.
            Assert.Equal(diamonds + card.reward + card.dailyreward, Items.GetItemCount(Diamond));
            Assert.True(game.RunUntil(() => GameRun.TextAt("MonthCardUi(Clone)/m_DiamondReceiveBtn/m_DiamondReceiveBtnText") == "Claimed today", 5));
            // A second claim on the same day leaves the diamond count where it was.
            GameRun.Click("MonthCardUi(Clone)/m_DiamondReceiveBtn");
            Assert.Equal(diamonds + card.reward + card.dailyreward, Items.GetItemCount(Diamond));
        }
    }
}
