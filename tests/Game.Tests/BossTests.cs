using MELVILIX;
using MELVILIX.DataMgr;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The second pass: the boosts offered before it and its boss.</summary>
    public class BossTests
    {
        const int EquipTicket = 7004, Wood = 4001, BlueCore = 4004;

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
            GameRun.Click("PrewarTipsUI(Clone)/m_btn_start");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("BattleUI(Clone)"), 10));
            Assert.False(GameRun.PanelOpen("BattleUI(Clone)/m_BossHpNode"));

            // The boss's arrival pauses the battle for its show; its name and full HP bar show.
            Assert.True(GameRun.PlayTheBattle(game, "BossWarning(Clone)", 30));
            Assert.True(GameRun.PanelOpen("BattleUI(Clone)/m_BossHpNode"));
            var battle = Global.gApp.CurBattleScene;
            Assert.True(battle.IsPausing());
            Assert.Equal("Iron Colossus", GameRun.TextAt("BattleUI(Clone)/m_BossName"));
            var bar = Start.Boot.Find("BattleUI(Clone)/m_hpprogress").GetComponent<Image>();
            Assert.Equal(1f, bar.fillAmount);

            // The bar falls as the boss is hit. Its death does not end the battle: the pass is won
            // when its time runs out.
            Assert.True(GameRun.PlayTheBattle(game, "BattleWin(Clone)", 70));
            Assert.True(bar.fillAmount < 1f);
            Assert.Equal(1, battle.WaveMgr.AllDeathAI[(int)DYAIType.Boss]);
            Assert.Equal(DYBattleResult.Win, battle.Result);
            Assert.Equal(battle.PassInfo.PassItem.timeLmt, battle.PassInfo.GetPlayGameTime());
            Assert.True(Global.gApp.gSystemMgr.gPassMgr.IsPassed(100002));

            // Its first win pays for the guides after it: an equipment ticket for the equipment
            // draw, the Main Hall's wood and iron, and the cores of a talent (DYGeneralConfig 1044).
            Assert.True(game.TapUntilClosed("BattleWin(Clone)/m_Btn2"));
            var guides = Global.gApp.gSystemMgr.gGuideMgr;
            Assert.True(game.RunUntil(() => guides.MatchGuid(DYGuidType.EquipDraw), 20));
            Assert.Equal(10, GameRun.Items.GetItemCount(BlueCore));
            GameRun.Click("CommonUI(Clone)/m_shop/icon");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("ShopUI(Clone)"), 5));
            Assert.Equal(1, GameRun.Items.GetItemCount(EquipTicket));
            GameRun.Click("EquipDrawNode(Clone)/m_onceDrawNode");
            Assert.True(guides.IsFinished(DYGuidType.EquipDraw));
            Assert.Equal(0, GameRun.Items.GetItemCount(EquipTicket));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CommonGetItemUI(Clone)"), 5));

            // The weapon and equipment guides come next (GuideTests plays one); then the campsite
            // guide runs to its end: the Main Hall's upgrade paid, then finished with diamonds.
            foreach (var type in new[] { DYGuidType.WeaponUp, DYGuidType.WeaponLvBack, DYGuidType.Equip, DYGuidType.Robot })
                guides.GuidFinished((int)type);
            GameRun.Click("CommonGetItemUI(Clone)/m_CloseBtn");
            GameRun.Click("CommonUI(Clone)/m_combat/icon");
            Assert.True(game.RunUntil(() => guides.MatchGuid(DYGuidType.CampGuid), 5));
            string[] steps = { "CommonUI(Clone)/m_home/icon", "CampsiteUI(Clone)/node_zhuting/btn_upgrade",
                "CampUpgradeUI(Clone)/m_BtnUpgrade", "CampsiteUI(Clone)/node_zhuting/proNode/btn_finish", "CampUpgradeOver(Clone)/m_BtnUpgrade" };
            for (int i = 0; i < steps.Length; i++)
            {
                Assert.Equal(70011 + i, GuideTests.ShownStep(game));
                Assert.True(game.RunUntil(() => GameRun.PanelOpen(steps[i]), 5));
                GameRun.Click(steps[i]);
            }
            Assert.Equal(0, GameRun.Items.GetItemCount(Wood));
            Assert.Equal(1, Global.gApp.gSystemMgr.gCampsiteMgr.GetMainHomeLv());
            Assert.True(guides.IsFinished(DYGuidType.CampGuid));
        }
    }
}
