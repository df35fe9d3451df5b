using MELVILIX;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The second pass: the boosts offered before it and its boss.</summary>
    public class BossTests
    {
        [Fact]
        public void TheBossShowsItsNameAndAFallingHpBarAndItsPassIsWonWhenTheTimeRunsOutNotAtItsDeath()
        {
            using var game = new GameRun();
            ChallengeTests.WinTheFirstPass(game);

            // The weapon-draw guide shows the first pass's reward box; the player turns to the
            // second pass. A starting hero is below its standard attack: the weapon level is offered.
            GameRun.Click("NMainUi(Clone)/m_btn_rightClick");
            GameRun.Click("NMainUi(Clone)/m_StargGame");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("PrewarTipsUI(Clone)"), 5));
            Assert.Equal("Weapon level", GameRun.TextAt("PrewarTipsUI(Clone)/m_PowerUp(Clone)/m_descTxt"));
            // Its go leads to the weapon tab (DYJumpPage 10002) and closes the panel.
            GameRun.Click("PrewarTipsUI(Clone)/m_PowerUp(Clone)/m_btnNode");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("WeaponUI(Clone)"), 5));
            Assert.False(GameRun.PanelOpen("PrewarTipsUI(Clone)"));
            game.OpenTab("m_combat", "NMainUi(Clone)");
            GameRun.Click("NMainUi(Clone)/m_StargGame");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("PrewarTipsUI(Clone)"), 5));
            GameRun.Click("PrewarTipsUI(Clone)/m_btn_start");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("BattleUI(Clone)"), 10));
            Assert.False(GameRun.PanelOpen("BattleUI(Clone)/m_BossHpNode"));

            // The boss's arrival pauses the battle for its show; its name and full HP bar show.
            Assert.True(game.PlayTheBattle("BossWarning(Clone)", 30));
            Assert.True(GameRun.PanelOpen("BattleUI(Clone)/m_BossHpNode"));
            var battle = Global.gApp.CurBattleScene;
            Assert.True(battle.IsPausing());
            Assert.Equal("Iron Colossus", GameRun.TextAt("BattleUI(Clone)/m_BossName"));
            var bar = Start.Boot.Find("BattleUI(Clone)/m_hpprogress").GetComponent<Image>();
            Assert.Equal(1f, bar.fillAmount);

            // The bar falls as the boss is hit. Its death does not end the battle: the pass is won
            // when its time runs out.
            Assert.True(game.PlayTheBattle("BattleWin(Clone)", 70));
            Assert.True(bar.fillAmount < 1f);
            Assert.Equal(1, battle.WaveMgr.AllDeathAI[(int)DYAIType.Boss]);
            Assert.Equal(DYBattleResult.Win, battle.Result);
            Assert.Equal(battle.PassInfo.PassItem.timeLmt, battle.PassInfo.GetPlayGameTime());
            Assert.True(Global.gApp.gSystemMgr.gPassMgr.IsPassed(100002));
        }
    }
}
