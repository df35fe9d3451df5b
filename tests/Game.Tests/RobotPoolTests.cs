using System.Linq;
using MELVILIX;
using MELVILIX.DataMgr;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>
    /// The robot up-pool event (event 1701, DYEvent_RobotUpPoolCycle 1): its login tip leads to the
    /// shop's pool, a draw pays a robot ticket (9204) or diamonds and gives the magnet robot (1007)
    /// or its shards (2201). The event gift packs (event 1801, DYEvent_PurchaseGiftPack), opened
    /// from the main panel's direct-purchase button, sell the tickets.
    /// </summary>
    public class RobotPoolTests
    {
        const int Diamond = 7002, RobotTicket = 9204, Robot = 1007, Shard = 2201;

        static DYActivityRobotPoolMgr Pool => Global.gApp.gSystemMgr.gActivityRobotPoolMgr;

        /// <summary>Closes the sign-in popup; the pool's tip comes next and its button opens the shop on the pool.</summary>
        static void OpenPoolFromItsTip(GameRun game)
        {
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("RobotUpPoolTipsUI(Clone)"), 5));
            Assert.Equal("Robot up pool", GameRun.TextAt("RobotUpPoolTipsUI(Clone)/m_titleTxt"));
            GameRun.Click("RobotUpPoolTipsUI(Clone)/m_Btn");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("ShopUI(Clone)/m_Cntentnt/RobotUpPoolNode(Clone)"), 5));
        }

        [Fact]
        public void ADiamondDrawInTheRobotPoolGivesTheRobotOrItsShardsAndIsSaved()
        {
            string dir = GameRun.NewDataDir();
            using (var game = GameRun.BootToMainPanel(dir))
            {
                OpenPoolFromItsTip(game);
                // No tickets: the single draw shows its diamond price.
                Assert.Equal("0", GameRun.TextAt("RobotUpPoolNode(Clone)/m_txt_ticketNum"));
                Assert.Equal("50", GameRun.TextAt("RobotUpPoolNode(Clone)/m_OverPrice1"));
                Assert.Equal("450", GameRun.TextAt("RobotUpPoolNode(Clone)/m_OverPrice10"));

                double diamonds = Items.GetItemCount(Diamond);
                Assert.True(diamonds >= 50);
                GameRun.Click("RobotUpPoolNode(Clone)/m_Btn1");
                Assert.Equal(diamonds - 50, Items.GetItemCount(Diamond));
                Assert.Equal(1, Pool.GetCount());
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("DrawRobotUI(Clone)"), 5));

                // Drop 10021: the robot (1 of 10) or 3 to 5 of its shards.
                bool robot = !Global.gApp.gSystemMgr.gRobotMgr.GetRobot(Robot).IsLocked();
                double shards = Items.GetItemCount(Shard);
                Assert.True(robot ^ shards > 0);
                if (!robot)
                    Assert.InRange(shards, 3, 5);
            }

            using (var again = new GameRun(dir))
            {
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("CommonUI(Clone)")));
                Assert.Equal(1, Pool.GetCount());
            }
        }

        [Fact]
        public void TheEventTicketPackIsGrantedOnlyWhenPaidAndOnceThenItsTenTicketsPayATenDrawWhoseTenthGivesTheRobot()
        {
            string dir = GameRun.NewDataDir();
            using (var game = GameRun.BootToMainPanel(dir))
            {
                GameRun.Click("SignInUI(Clone)/m_CloseBtn");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("RobotUpPoolTipsUI(Clone)"), 5));
                GameRun.Click("RobotUpPoolTipsUI(Clone)/m_CloseBtn");
                Assert.True(game.RunUntil(() => !GameRun.PanelOpen("RobotUpPoolTipsUI(Clone)"), 5));

                // The main panel's direct-purchase button opens event 1801's packs: the ad pack 1
                // and the paid pack 2 (10 robot tickets and 300 diamonds, once per event).
                GameRun.Click("NMainUi(Clone)/m_Zhigou");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("PurchaseGiftUI(Clone)"), 5));
                var paid = Assert.Single(Rows(), r => r.btn_buy.gameObject.activeSelf);
                Assert.Equal("Left: 1", paid.txt_Num.text.text);
                Assert.Contains("4.99", paid.txt_buy.text.text);

                // Unpaid: nothing is granted and the pack is still there.
                double diamonds = Items.GetItemCount(Diamond);
                Assert.True(UnityEngine.UI.ClickDispatcher.Click(paid.btn_buy.gameObject));
                Assert.True(game.RunUntil(() => Start.Boot.Screen().Contains("Purchase failed"), 5));
                game.Run(0.5);
                Assert.Equal(0, Items.GetItemCount(RobotTicket));
                Assert.Equal(diamonds, Items.GetItemCount(Diamond));
                Assert.Equal(1, Global.gApp.gSystemMgr.gActivityPurchaseMgr.GetSurplusCount(2, 1801));

                // Paid: the pack is granted once; the row then shows it sold out, and a second
                // paid tap is refused by the limit.
                GameRun.Paid(() =>
                {
                    Assert.True(UnityEngine.UI.ClickDispatcher.Click(paid.btn_buy.gameObject));
                    Assert.True(game.RunUntil(() => Items.GetItemCount(RobotTicket) > 0, 5));
                    Assert.True(game.RunUntil(() => GameRun.PanelOpen("CommonGetItemUI(Clone)"), 5));
                    paid = Assert.Single(Rows(), r => r.txt_Num.text.text == "Left: 0");
                    Assert.True(paid.img_closed.gameObject.activeSelf);
                    Assert.True(UnityEngine.UI.ClickDispatcher.Click(paid.btn_buy.gameObject));
                    game.Run(1);
                });
                Assert.Equal(10, Items.GetItemCount(RobotTicket));
                Assert.Equal(diamonds + 300, Items.GetItemCount(Diamond));
                GameRun.Click("CommonGetItemUI(Clone)/m_CloseBtn");
                GameRun.Click("PurchaseGiftUI(Clone)/m_btn_close");
                Assert.True(game.RunUntil(() => !GameRun.PanelOpen("PurchaseGiftUI(Clone)") && !GameRun.PanelOpen("CommonGetItemUI(Clone)") && !GameRun.PanelOpen("CommonGetItemAniUI(Clone)"), 5));

                // In the shop's pool the ten-draw now pays with the tickets, not diamonds; the
                // tenth draw is the floor draw (Guaranteed 10, drop 10022): the robot itself.
                Assert.True(UnityEngine.UI.ClickDispatcher.Click(Start.Boot.Find("CommonUI(Clone)/m_shop/icon")));
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("ShopUI(Clone)/m_Cntentnt/RobotUpPoolNode(Clone)"), 5));
                Assert.Equal("10/10", GameRun.TextAt("RobotUpPoolNode(Clone)/m_OverPrice10"));
                diamonds = Items.GetItemCount(Diamond);
                GameRun.Click("RobotUpPoolNode(Clone)/m_Btn10");
                Assert.Equal(0, Items.GetItemCount(RobotTicket));
                Assert.Equal(diamonds, Items.GetItemCount(Diamond));
                Assert.Equal(10, Pool.GetCount());
                Assert.False(Global.gApp.gSystemMgr.gRobotMgr.GetRobot(Robot).IsLocked());
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("DrawRobotUI(Clone)"), 5));
            }

            // Saved: the next start still counts the pack as bought.
            using (var again = new GameRun(dir))
            {
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("CommonUI(Clone)")));
                Assert.Equal(0, Global.gApp.gSystemMgr.gActivityPurchaseMgr.GetSurplusCount(2, 1801));
                Assert.Equal(10, Pool.GetCount());
            }
        }

        [Fact]
        public void TheEventAdGiftPaysOneTicketForOneAdThenIsRefused()
        {
            using var game = GameRun.BootToMainPanel();
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("RobotUpPoolTipsUI(Clone)"), 5));
            GameRun.Click("RobotUpPoolTipsUI(Clone)/m_CloseBtn");
            GameRun.Click("NMainUi(Clone)/m_Zhigou");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("PurchaseGiftUI(Clone)"), 5));
            var ad = Assert.Single(Rows(), r => r.btn_AD.gameObject.activeSelf);
            Assert.Equal("Left: 1", ad.txt_Num.text.text);

            // One ad watched (`_PayId` 1: one ad a claim): one ticket, and the gift is gone for the
            // day; a second tap plays no ad and gives nothing.
            Assert.True(UnityEngine.UI.ClickDispatcher.Click(ad.btn_AD.gameObject));
            Assert.True(game.RunUntil(() => Items.GetItemCount(RobotTicket) == 1, 5));
            Assert.True(game.RunUntil(() => Rows().Any(r => r.txt_Num.text.text == "Left: 0"), 5));
            ad = Assert.Single(Rows(), r => r.txt_Num.text.text == "Left: 0");
            Assert.True(ad.img_closed.gameObject.activeSelf);
            UnityEngine.UI.ClickDispatcher.Click(ad.btn_AD.gameObject);
            game.Run(1);
            Assert.Equal(1, Items.GetItemCount(RobotTicket));
            Assert.Equal(0, Global.gApp.gSystemMgr.gActivityPurchaseMgr.GetSurplusCount(1, 1801));
        }

        static PurchaseGiftUI_task[] Rows() =>
            Start.Boot.Find("PurchaseGiftUI(Clone)").GetComponentsInChildren<PurchaseGiftUI_task>()
                .Where(t => t.gameObject.activeInHierarchy).ToArray();
    }
}
