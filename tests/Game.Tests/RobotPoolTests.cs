using System.Linq;
using MELVILIX;
using MELVILIX.DataMgr;
using Xunit;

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

        static PribeLorItemFactory Items => Global.gApp.gGameItemFactory;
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
    }
}
