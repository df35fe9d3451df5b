/*
 * Checks that the starting grant happens only on a game's first start: once in-process through
 * GameRun, and once across two separate processes sharing one data directory. Those process runs
 * wait, dump the screen and quit, and the test asserts on that text.
 */
using MELVILIX;
using MELVILIX.DataMgr;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartGrantsTheStartingItemsAndBeginsTheFirstPass()
        {
            using var game = new GameRun();
            // Everything asserted below reads the battle scene, so wait until it and the BattleUI
            // panel exist.
            Assert.True(game.RunUntil(() => Global.gApp.CurBattleScene != null && GameRun.PanelOpen("BattleUI")));

            // General config 1019 grants 7001 x500 and 7002 x50 on the first entry.
            var items = Global.gApp.gGameItemFactory;
            Assert.Equal(50, items.GetItemCount(7002));
            Assert.True(items.GetItemCount(7001) >= 500);
            Assert.Equal(DYPassMgr.FirstPass, Global.gApp.CurBattleScene.PassInfo.PassItem.id);
            // The first-entry flag must read 1 after this start.
            Assert.Equal(1, Global.gApp.gSystemMgr.gMiscMgr.GetIntVal(GameConstVal.FirstEnterGame, 0));
        }

        [Fact]
        public void ASecondStartOnTheSameDataOpensTheMainPanelWithTheSavedItems()
        {
            // A fresh directory makes the first run a true first start.
            string dir = GameRun.NewDataDir();
            string first = StartProcess.Run(dir, "wait 8", "screen", "quit");
            Assert.Contains("BattleUI(Clone)", first);

            // Reusing the same directory lets this run load what the first one saved.
            string second = StartProcess.Run(dir, "wait 8", "screen", "quit");
            Assert.Contains("NMainUi(Clone)", second);
            Assert.DoesNotContain("BattleUI(Clone)", second);
            // The currency bar shows what the first start granted and saved: 50 diamonds.
            Assert.Matches(@"m_Diamond\s+value text=""50""", second);
        }
    }
}
