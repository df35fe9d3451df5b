using System.Linq;
using MELVILIX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The challenge chapters and the tower PvP season, both opened from the main panel
    /// once the first pass is won.</summary>
    public class ChallengeTests
    {
        const int Diamond = 7002, Energy = 7006;

        /// <summary>The first start's battle, won when its time runs out, then back on the main
        /// panel, where the player taps away the popup telling of the challenges unlocked.</summary>
        internal static void WinTheFirstPass(GameRun game)
        {
            LeaveTheFirstPassWon(game);
            Assert.True(game.RunUntil(() => GameRun.TextAt("UnlockSystemUI(Clone)/m_txt_unlockTip") is string tip && tip != "", 5));
            GameRun.Click("UnlockSystemUI(Clone)/m_img_mask");
            Assert.True(game.RunUntil(() => !GameRun.PanelOpen("UnlockSystemUI(Clone)"), 5));
        }

        /// <summary>The first start's battle, won when its time runs out, then back on the main panel.</summary>
        internal static void LeaveTheFirstPassWon(GameRun game)
        {
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("BattleControlGuid(Clone)"), 30));
            Start.Boot.Command("click BattleControlGuid(Clone)/m_MaskBtn");
            Assert.True(game.PlayTheBattle("BattleWin(Clone)", 60));
            Assert.True(game.TapUntilClosed("BattleWin(Clone)/m_Btn2"));
            Assert.True(game.RunUntil(() => Global.gApp.CurBattleScene == null && GameRun.PanelOpen("NMainUi(Clone)"), 20));
        }

        [Fact]
        public void AChallengeWonFromItsPanelOpensTheNextPassAndItsFirstWinRewardIsClaimedOnce()
        {
            using var game = new GameRun();
            WinTheFirstPass(game);
            var challenges = Global.gApp.gSystemMgr.gChallengeMgr;
            var chapter = challenges.GetVisibleChapters().Single();
            Assert.False(chapter.IsLocked());
            var (first, second) = (chapter.GetPassByIndex(0), chapter.GetPassByIndex(1));

            GameRun.Click("NMainUi(Clone)/m_BtnChallenge");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("ChallengeUI(Clone)"), 5));
            Assert.Equal("1.Land of Fog", GameRun.TextAt("ChallengeUI(Clone)/m_ChapterView(Clone)/m_ChapterName"));
            Assert.True(chapter.IsPassLocked(second));

            GameRun.Click("ChallengeUI(Clone)/m_ChapterView(Clone)/m_PassView(Clone)/m_ImageIcon");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("ChallengeDetailUI(Clone)"), 5));
            Assert.Equal("1.Land of Fog", GameRun.TextAt("ChallengeDetailUI(Clone)/m_TxtTitle"));
            Assert.Equal("Your view is limited in the fog", GameRun.TextAt("ChallengeDetailUI(Clone)/m_ChallengeContent(Clone)/m_TxtDesc"));
            Assert.Equal("50", GameRun.TextAt("ChallengeDetailUI(Clone)/m_RewardItem(Clone)/ItemIconNode(Clone)/m_ItemNum"));

            // The start costs the challenge's energy and loads the battle of the challenge's pass.
            var power = Global.gApp.gSystemMgr.gPhysicalPowerMgr;
            double energy = Global.gApp.gGameItemFactory.GetItemCount(Energy);
            GameRun.Click("ChallengeDetailUI(Clone)/m_BtnStart");
            Assert.True(game.RunUntil(() => Global.gApp.CurBattleScene?.PassInfo is DYPassInfoChallenge, 10));
            Assert.Equal(energy - power.EnterChallengePassPhysicalPower, Global.gApp.gGameItemFactory.GetItemCount(Energy));
            var battle = Global.gApp.CurBattleScene;
            Assert.Equal(first.GetBattlePassId(), battle.PassInfo.PassId);
            Assert.Equal(Global.gApp.gGameData.PassDataN.Get(first.GetBattlePassId()).waveID, battle.PassData.waveID);

            // Its time runs out: won. The pass is marked passed and the next one opens.
            Assert.True(game.PlayTheBattle("BattleWin(Clone)", 40));
            Assert.Equal(DYBattleResult.Win, battle.Result);
            Assert.True(first.IsPassed());
            Assert.False(chapter.IsPassLocked(second));

            // Leaving the battle goes back to the main panel, whose popups open the challenge panel
            // after the day's sign-in, with the reward to claim.
            Assert.True(game.TapUntilClosed("BattleWin(Clone)/m_Btn2"));
            Assert.True(game.RunUntil(() =>
            {
                if (Start.Boot.Find("SignInUI(Clone)/m_CloseBtn") is GameObject close) ClickDispatcher.Click(close);
                return Global.gApp.CurBattleScene == null && GameRun.PanelOpen("ChallengeUI(Clone)");
            }, 20));
            // The pass just opened plays its unlock animation: its lock image fades out.
            var lockImage = Start.Boot.Find("ChallengeUI(Clone)/m_ChapterView(Clone)/m_PassView(Clone)#2/m_ImageLock").GetComponent<Image>();
            Assert.True(game.RunUntil(() => lockImage.color.a == 0, 2));
            double diamonds = Global.gApp.gGameItemFactory.GetItemCount(Diamond);
            Assert.True(challenges.HasRedTips());
            GameRun.Click("ChallengeUI(Clone)/m_ChapterView(Clone)/m_PassView(Clone)/m_ImageRewardShow");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CommonGetItemUI(Clone)"), 5));
            Assert.Equal(diamonds + 50, Global.gApp.gGameItemFactory.GetItemCount(Diamond));
            Assert.False(first.HasReward());
            Assert.False(challenges.HasRedTips());
            Assert.Equal(1, challenges.GetLocalData().GetChallengeItemDTO(1).rs);
            // Its icon now shows the reward received; a second tap gives nothing.
            GameRun.Click("ChallengeUI(Clone)/m_ChapterView(Clone)/m_PassView(Clone)/m_ImageRewardGet");
            Assert.Equal(diamonds + 50, Global.gApp.gGameItemFactory.GetItemCount(Diamond));
        }

        [Fact]
        public void ATowerPvpRunSendsItsDistanceAsTheSeasonScoreTheServerKeepsAndFinishesTheDaysQuest()
        {
            using var game = new GameRun();
            WinTheFirstPass(game);
            var season = Global.gApp.gSystemMgr.gTowerPvpSeasonMgr;
            Assert.True(season.SystemIsOpen());

            // The panel opens once the server has answered with the running season.
            GameRun.Click("NMainUi(Clone)/m_Btn_tdPvp");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("TDPvpRankUI(Clone)"), 10));
            Assert.Equal(1, season.GetSeason());
            Assert.True(season.IsInPlayableTime());
            Assert.Equal(0, season.GetLocalData().Score);
            const string quest = "TDPvpRankUI(Clone)/m_dayrewards(Clone)";
            Assert.Equal("Play 1 ranked run(s)", GameRun.TextAt(quest + "/m_txt_quest"));

            // Play: the tier's pass is the tower run. The player closes its rules and runs ahead
            // until its time runs out.
            double energy = Global.gApp.gGameItemFactory.GetItemCount(Energy);
            GameRun.Click("TDPvpRankUI(Clone)/m_Btn_play");
            Assert.True(game.RunUntil(() => Global.gApp.CurBattleScene?.PassInfo is DYPassInfoShock, 10));
            var battle = Global.gApp.CurBattleScene;
            Assert.Equal(season.GetRankItemBySeasonIdAndRankTag(1, season.GetLocalData().CurRankTag).passId, battle.PassInfo.PassId);
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("BattleUI(Clone)/m_img_rules"), 5));
            GameRun.Click("BattleUI(Clone)/m_img_rules/m_rulesClose");
            ETCInput.SetAxis("Vertical", 1f);
            try
            {
                Assert.True(game.PlayTheBattle("TDBattleSettlement(Clone)", 50));
            }
            finally
            {
                ETCInput.SetAxis("Vertical", 0f);
            }

            // The distance run is the score: kept, sent to the server, and the day's try is used.
            int distance = battle.ShockMapMgr.GetDistance();
            Assert.True(distance > 0);
            Assert.Equal(distance, season.GetLocalData().Score);
            Assert.Equal(1, season.GetLocalData().DayChallengerCount);
            Assert.Equal(energy - season.ChallengerPhysicalUutput, Global.gApp.gGameItemFactory.GetItemCount(Energy));
            string uid = Global.gApp.gSystemMgr.gAccountMgr.GetDataUID();
            var request = DYSeasonDataServer.GetReq(new DYSeasonDataServerReq("Player", uid, 0, 10, 0, 0));
            var sent = request.SendWebRequest();
            Assert.True(game.RunUntil(() => sent.isDone, 5));
            var record = DYSeasonDataServer.GetResp(request.downloadHandler.text).UserSeason;
            Assert.Equal(distance, record.score);
            Assert.Equal(1, record.rank);

            // Back on the season panel (after the day's sign-in and the robot pool's tip), the
            // day's run quest is done and its reward is claimed from its icon.
            Assert.Equal(TowerPvpQuestState.Finished, season.GetLocalData().TowerPvpQuest.GetQuestItemState(1));
            Assert.True(game.TapUntilClosed("TDBattleSettlement(Clone)/m_Btn2"));
            Assert.True(game.RunUntil(() =>
            {
                if (Start.Boot.Find("SignInUI(Clone)/m_CloseBtn") is GameObject close) ClickDispatcher.Click(close);
                else if (Start.Boot.Find("RobotUpPoolTipsUI(Clone)/m_CloseBtn") is GameObject tip) ClickDispatcher.Click(tip);
                return Global.gApp.CurBattleScene == null && GameRun.PanelOpen(quest);
            }, 20));
            double diamonds = Global.gApp.gGameItemFactory.GetItemCount(Diamond);
            GameRun.Click(quest + "/ItemIconNode(Clone)/m_ItemBg");
            Assert.Equal(diamonds + 20, Global.gApp.gGameItemFactory.GetItemCount(Diamond));
            Assert.Equal(TowerPvpQuestState.Get, season.GetLocalData().TowerPvpQuest.GetQuestItemState(1));
        }
    }
}
