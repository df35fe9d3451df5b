using MELVILIX;
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BattleTests
    {
        [Fact]
        public void TheFirstPassIsWonWhenItsTimeRunsOutAndLeadsBackToTheMainScene()
        {
            using var game = new GameRun();
            // The first pass opens with the control tutorial, which holds the battle until a touch.
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("BattleControlGuid(Clone)"), 30));
            var battle = Global.gApp.CurBattleScene;
            Assert.True(battle.IsPausing());
            Start.Boot.Command("click BattleControlGuid(Clone)/m_MaskBtn");
            Assert.True(game.RunUntil(() => !GameRun.PanelOpen("BattleControlGuid(Clone)") && !battle.IsPausing(), 2));

            // The joystick moves the hero.
            var hero = battle.PlayerMgr.HeroPlayer;
            float startX = hero.transform.position.x;
            ETCInput.SetAxis("Horizontal", 1f);
            game.Run(0.3);
            ETCInput.SetAxis("Horizontal", 0f);
            Assert.True(hero.transform.position.x > startX + 0.1f);

            // The hero holds out against both waves. The pass is won when its time runs out.
            double gold = Global.gApp.gGameItemFactory.GetItemCount(7001);
            Assert.True(game.PlayTheBattle("BattleWin(Clone)", 60));
            Assert.Equal(DYBattleResult.Win, battle.Result);
            // The hero shot monsters, and their exp raised the level.
            Assert.True(int.Parse(GameRun.TextAt("BattleWin(Clone)/m_kill")) > 0);
            Assert.True(int.Parse(GameRun.TextAt("BattleUI(Clone)/m_lv_text")) > 1);
            Assert.True(Global.gApp.gSystemMgr.gPassMgr.IsPassed(DYPassMgr.FirstPass));
            Assert.True(Global.gApp.gGameItemFactory.GetItemCount(7001) > gold);

            Assert.True(game.TapUntilClosed("BattleWin(Clone)/m_Btn2"));
            Assert.True(game.RunUntil(() => Global.gApp.CurBattleScene == null && GameRun.PanelOpen("NMainUi(Clone)"), 20));
            // The win's gold and diamonds fly to the top bar, which then shows what is saved.
            var items = Global.gApp.gGameItemFactory;
            Assert.True(game.RunUntil(() => GameRun.TextAt("CommonUI(Clone)/m_Gold/value") == UiTools.FormateMoney(items.GetItemCount(7001))
                && GameRun.TextAt("CommonUI(Clone)/m_Diamond/value") == UiTools.FormateMoney(items.GetItemCount(7002)), 5));
        }
    }
}
