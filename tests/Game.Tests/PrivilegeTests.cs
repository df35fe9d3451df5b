using System.Linq;
using MELVILIX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The paid side's perks and offers: a monthly card's perk where the game reads it, the pass gift a pass win offers in the shop, a ranked tier's perk (DYPrivilege).</summary>
    public class PrivilegeTests
    {
        const int Gold = 7001, Diamond = 7002;

        const string Offline = "OfflineEarnings(Clone)";

        [Fact]
        public void TheCommonCardsFreeQuickIdlePerkGivesItsDailyFreeUsesOnlyOnceTheCardIsBought()
        {
            using var game = GameRun.BootToMainPanel();
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            var items = Global.gApp.gGameItemFactory;
            var activity = Global.gApp.gSystemMgr.gSimpleActivityMgr;
            int freeUses = Global.gApp.gSystemMgr.gMonthCardMgr.GetMonthCarCfgPrivilege(102);
            Assert.True(freeUses > 0);

            // Without a card the quick-idle panel offers no free use.
            GameRun.Click("NMainUi(Clone)/m_btn_offlineCollect");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen(Offline), 5));
            GameRun.Click(Offline + "/m_FastRewardsBtn");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen(Offline + "/m_FastRewardsNode"), 5));
            Assert.False(GameRun.PanelOpen(Offline + "/m_FastRewardsNode/m_freetBtn"));
            GameRun.Click(Offline + "/m_FastRewardsNode/m_fastClose");

            // The card bought (paid by the test's own word) from the panel's card banner.
            GameRun.Click(Offline + "/m_monthlycard");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("MonthCardUi(Clone)"), 5));
            GameRun.Paid(() =>
            {
                GameRun.Click("MonthCardUi(Clone)/m_DiamondBuyBtn");
                Assert.True(game.RunUntil(() => Global.gApp.gSystemMgr.gMonthCardMgr.IsExistCommonMonthCard(), 5));
            });
            GameRun.Click("MonthCardUi(Clone)/m_Back");
            game.Run(0.5);

            // Now the perk's free uses are there; each one pays the quick-idle rewards.
            GameRun.Click(Offline + "/m_FastRewardsBtn");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen(Offline + "/m_FastRewardsNode/m_freetBtn"), 5));
            Assert.Equal($"Free ({freeUses})", GameRun.TextAt(Offline + "/m_FastRewardsNode/m_freetBtn/m_freetBtnText"));
            for (int used = 1; used <= freeUses; used++)
            {
                double gold = items.GetItemCount(Gold);
                GameRun.Click(Offline + "/m_FastRewardsNode/m_freetBtn");
                game.Run(0.3);
                Assert.True(items.GetItemCount(Gold) > gold);
                Assert.Equal(used, activity.GetLocalData().m_FastFreeCount);
            }
            // Today's free uses spent: the free button goes, the count holds.
            Assert.False(GameRun.PanelOpen(Offline + "/m_FastRewardsNode/m_freetBtn"));
            Assert.Equal(freeUses, activity.GetLocalData().m_FastFreeCount);
        }

        [Fact]
        public void WinningThePassOffersItsPassGiftInTheShopWhichPaysOnlyWhenBought()
        {
            using var game = new GameRun(GameRun.NewDataDir());
            var gifts = Global.gApp.gSystemMgr.gPassGiftMgr;
            var items = Global.gApp.gGameItemFactory;
            var gift = Global.gApp.gGameData.PassGift.Get(1);
            Assert.Empty(gifts.GetLocalData().TriggerGift);

            // The first pass won meets the gift's condition (pass 1): the shop offers it.
            ChallengeTests.LeaveTheFirstPassWon(game);
            Assert.Equal(new[] { gift.id }, gifts.GetLocalData().TriggerGift);
            if (GameRun.PanelOpen("SignInUI(Clone)")) GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            Assert.True(ClickDispatcher.Click(Start.Boot.Find("CommonUI(Clone)/m_shop/icon")));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("ShopUI(Clone)/m_Cntentnt/PassGiftNode(Clone)"), 5));
            var offer = Object.FindObjectsOfType<PassGiftNode_PassGiftRewardNode>().Single(n => n.gameObject.activeInHierarchy);
            Assert.Equal(gift.payId, offer.PassGiftItem.payId);
            Assert.Equal("Clear pass 1", offer.passTxt.text.text);
            Assert.Contains("1.99", offer.Price.text.text);

            // Unpaid: nothing comes and the gift stays offered.
            double diamonds = items.GetItemCount(Diamond), tickets = items.GetItemCount(gift.reward[2]);
            Assert.True(ClickDispatcher.Click(offer.BuyBtn.gameObject));
            Assert.True(game.RunUntil(() => Start.Boot.Screen().Contains("Purchase failed"), 5));
            game.Run(0.3);
            Assert.Equal(diamonds, items.GetItemCount(Diamond));
            Assert.Contains(gift.id, gifts.GetLocalData().TriggerGift);

            // Paid (the test's own word): its rewards come once and the offer goes from the shop.
            GameRun.Paid(() =>
            {
                Assert.True(ClickDispatcher.Click(offer.BuyBtn.gameObject));
                Assert.True(game.RunUntil(() => gifts.GetLocalData().PurchasedGift.Contains(gift.id), 5));
            });
            game.Run(0.3);
            Assert.Equal(diamonds + gift.reward[1], items.GetItemCount(Diamond));
            Assert.Equal(tickets + gift.reward[3], items.GetItemCount(gift.reward[2]));
            Assert.Empty(gifts.GetLocalData().TriggerGift);
            Assert.False(GameRun.PanelOpen("ShopUI(Clone)/m_Cntentnt/PassGiftNode(Clone)"));
        }

        [Fact]
        public void TheRankedTiersPerkAddsADailyRunShownOnTheSeasonPanelWithItsText()
        {
            using var game = new GameRun(GameRun.NewDataDir());
            ChallengeTests.LeaveTheFirstPassWon(game);
            var season = Global.gApp.gSystemMgr.gTowerPvpSeasonMgr;
            GameRun.Click("NMainUi(Clone)/m_Btn_tdPvp");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("TDPvpRankUI(Clone)"), 10));

            // Tier 1 names perk 1 (type 3001, +1): one daily run more than the season's base.
            var perk = Global.gApp.gGameData.Privileges.Get(1);
            int runs = season.DayChallengerMaxCount + (int)perk.parameter[0];
            Assert.Equal(runs, season.GetMaxChallengerCount());
            Assert.Equal($"({runs}/{runs})", GameRun.TextAt("TDPvpRankUI(Clone)/m_txt_count"));

            // The perk list names it.
            GameRun.Click("TDPvpRankUI(Clone)/m_btn_perkBG");
            var shown = Object.FindObjectsOfType<TDPvpRankUI_perks>().Single(p => p.gameObject.activeInHierarchy);
            Assert.Equal("One more ranked run a day", shown.perkDesc.text.text);
        }
    }
}
