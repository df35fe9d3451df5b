using MELVILIX;
using MELVILIX.DataMgr;
using Xunit;

namespace Game.Tests
{
    /// <summary>The second hero, the third pass (lost standing still) and the rating pop-up.</summary>
    public class PassThreeTests
    {
        const int Gold = 7001, Diamond = 7002;

        /// <summary>The first two passes won, back on the main panel, which offers the third.</summary>
        internal static void WinTheSecondPass(GameRun game)
        {
            ChallengeTests.WinTheFirstPass(game);
            GameRun.Click("NMainUi(Clone)/m_btn_rightClick");
            GameRun.Click("NMainUi(Clone)/m_StargGame");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("PrewarTipsUI(Clone)"), 5));
            GameRun.Click("PrewarTipsUI(Clone)/m_btn_start");
            Assert.True(game.PlayTheBattle("BattleWin(Clone)", 75));
            Assert.True(game.TapUntilClosed("BattleWin(Clone)/m_Btn2"));
            Assert.True(game.RunUntil(() => Global.gApp.CurBattleScene == null && GameRun.PanelOpen("NMainUi(Clone)"), 20));
        }

        [Fact]
        public void ASecondHeroIsRefusedWithoutItsDiamondsBoughtWithThemAndFightsTheNextBattle()
        {
            using var game = GameRun.BootToMainPanel();
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            game.OpenTab("m_skill", "EquipmentUI(Clone)");
            GameRun.Click("EquipmentUI(Clone)/m_btn_role");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("HeroUI(Clone)"), 5));
            GameRun.Click("HeroUI(Clone)/m_heroitem(Clone)#2/m_btn");
            Assert.Equal("Ranger", GameRun.TextAt("HeroUI(Clone)/m_txt_heroName1"));
            Assert.Equal("100", GameRun.TextAt("HeroUI(Clone)/m_PurchasNum"));

            // Fewer diamonds from the first start: refused, the diamond offer opens.
            var heroes = Global.gApp.gSystemMgr.gHeroMgr;
            double diamonds = GameRun.Items.GetItemCount(Diamond);
            Assert.True(diamonds < 100);
            GameRun.Click("HeroUI(Clone)/m_btn_purchas");
            Assert.True(GameRun.PanelOpen("BuyDiamondsTipsUI(Clone)"));
            Assert.False(heroes.IsOwnedHero(1002));
            GameRun.Click("BuyDiamondsTipsUI(Clone)/TouchMask(Clone)");

            // With 100 more (as a gift gives them) it is bought and shown, then put in the battle.
            GameRun.Items.AddItem(DYItemDTO.GetItemDto(Diamond, 100, DYBehaviorTypeConstVal.GiftCode));
            GameRun.Click("HeroUI(Clone)/m_btn_purchas");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("GetNewHeroUI(Clone)"), 5));
            Assert.Equal("Ranger", GameRun.TextAt("GetNewHeroUI(Clone)/m_txt_heroName"));
            Assert.Equal(diamonds, GameRun.Items.GetItemCount(Diamond));
            GameRun.Click("HeroUI(Clone)/m_btn_fight");
            Assert.Equal(1002, heroes.GetCurFightHero());

            // The next battle's hero is built from its row.
            GameRun.Click("HeroUI(Clone)/m_btn_close");
            game.OpenTab("m_combat", "NMainUi(Clone)");
            GameRun.Click("NMainUi(Clone)/m_StargGame");
            Assert.True(game.RunUntil(() => Global.gApp.CurBattleScene?.PlayerMgr.HeroPlayer != null, 10));
            var players = Global.gApp.CurBattleScene.PlayerMgr;
            Assert.Equal(1002, players.HeroPlayer.HeroItem.id);
            Assert.Equal(150, players.HeroData.GetMaxCurHp());
        }

        [Fact]
        public void TheThirdPassKillsAHeroStandingStillWhoIsRevivedOnceByAnAdThenLosesWithTheReward()
        {
            using var game = new GameRun();
            WinTheSecondPass(game);
            Assert.Equal("3. Stage 3", GameRun.TextAt("NMainUi(Clone)/m_passName"));

            GameRun.Click("NMainUi(Clone)/m_StargGame");
            Assert.True(game.RunUntil(() => Global.gApp.CurBattleScene?.PassInfo.PassId == 100003, 10));
            var battle = Global.gApp.CurBattleScene;

            // The hero stands still and dies: the revive panel pauses the battle; giving up is
            // refused until its countdown is under 5 s. The ad revives the hero with full HP
            // and a moment's shield.
            Assert.True(game.PlayTheBattle("FightRespawn(Clone)", 60));
            Assert.True(battle.IsPausing());
            Assert.False(GameRun.PanelOpen("FightRespawn(Clone)/m_Close"));
            GameRun.Click("FightRespawn(Clone)/m_ADBtn");
            Assert.True(game.RunUntil(() => !GameRun.PanelOpen("FightRespawn(Clone)"), 5));
            var hero = battle.PlayerMgr.HeroData;
            Assert.Equal(hero.GetMaxCurHp(), hero.GetCurHp());
            Assert.True(battle.PlayerMgr.HeroPlayer.BuffMgr.GetInvincible() > 0); // the revive's shield

            // Only one revive a battle: the second death loses it, with the gold gained as reward.
            double gold = GameRun.Items.GetItemCount(Gold);
            Assert.True(game.PlayTheBattle("BattleLose(Clone)", 60));
            Assert.False(GameRun.PanelOpen("FightRespawn(Clone)"));
            Assert.Equal(DYBattleResult.Lose, battle.Result);
            Assert.False(Global.gApp.gSystemMgr.gPassMgr.IsPassed(100003));
            Assert.True(GameRun.Items.GetItemCount(Gold) > gold);
        }

        [Fact]
        public void TheRatingPopUpOpensOnceAtTheFirstStartWithoutAGuideAfterTheSecondPass()
        {
            string dir = GameRun.NewDataDir();
            using (var game = new GameRun(dir))
                WinTheSecondPass(game);
            // Each start shows a guide (the player taps what it points at) until none is left.
            using (var game = GuideTests.StartPastTheGuides(dir, () => GameRun.PanelOpen("GameRatingUI(Clone)")))
            {
                GameRun.Click("GameRatingUI(Clone)/m_btn_cancle");
                game.Run(1); // saved with the next frames
            }
            // Answered: the next start goes on to the day's other pop-ups.
            using (var again = new GameRun(dir))
            {
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("NMainUi(Clone)") && GameRun.PanelOpen("CommonUI(Clone)"), 30));
                again.Run(5);
                Assert.False(GameRun.PanelOpen("GameRatingUI(Clone)"));
            }
        }
    }
}
