using MELVILIX;
using Xunit;

namespace Game.Tests
{
    /// <summary>The monthly cards' perks (DYFF_MonthlyCard _Privilege pairs) at work where the game reads them.</summary>
    public class PrivilegeTests
    {
        const int Gold = 7001;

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
            Assert.False(GameRun.PanelOpen(Offline + "/m_freetBtn"));
            GameRun.Click(Offline + "/m_fastClose");

            // The card bought (paid by the test's own word) from the panel's card banner.
            GameRun.Click(Offline + "/m_monthlycard");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("MonthCardUi(Clone)"), 5));
            com.zw.sdk.CPSSDK_Payment.TestPurchasesSucceed = true;
            try
            {
                GameRun.Click("MonthCardUi(Clone)/m_DiamondBuyBtn");
                Assert.True(game.RunUntil(() => Global.gApp.gSystemMgr.gMonthCardMgr.IsExistCommonMonthCard(), 5));
            }
            finally
            {
                com.zw.sdk.CPSSDK_Payment.TestPurchasesSucceed = false;
            }
            GameRun.Click("MonthCardUi(Clone)/m_Back");
            game.Run(0.5);

            // Now the perk's free uses are there; each one pays the quick-idle rewards.
            GameRun.Click(Offline + "/m_FastRewardsBtn");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen(Offline + "/m_freetBtn"), 5));
            Assert.Equal($"Free ({freeUses})", GameRun.TextAt(Offline + "/m_freetBtnText"));
            for (int used = 1; used <= freeUses; used++)
            {
                double gold = items.GetItemCount(Gold);
                GameRun.Click(Offline + "/m_freetBtn");
                game.Run(0.3);
                Assert.True(items.GetItemCount(Gold) > gold);
                Assert.Equal(used, activity.GetLocalData().m_FastFreeCount);
            }
            // Today's free uses spent: the free button goes, the count holds.
            Assert.False(GameRun.PanelOpen(Offline + "/m_freetBtn"));
            Assert.Equal(freeUses, activity.GetLocalData().m_FastFreeCount);
        }
    }
}
