/*
 * Runs the game against the test server that GameRun exposes as game.Server, covering mail, mail
 * conditions, a mismatched server clock, the tower PvP season and its stage settlement, and the
 * hot list. Most tests start from the data folder of GameRun.PlayedOnce and seed the server before
 * the main panel is up. They then wait with RunUntil for the game's own requests to land. Open
 * turns the season manager's coroutine into a bool, and Send posts a raw season request and checks
 * its reply code.
 */
using System.Collections.Generic;
using System.Linq;
using MELVILIX;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The jobs that talk to the game's server: mail, the tower PvP season, web time, the hot list.</summary>
    public class ServerJobTests
    {
        [Fact]
        public void AMailHeldOnTheServerShowsInTheMailPanelAndItsRewardIsDrawn()
        {
            string dir = GameRun.PlayedOnce();
            using var game = new GameRun(dir);
            // Seeded before the game runs, so the mail job finds it once the main panel is up.
            game.Server.AddMail(null, new GameServer.Mail
            {
                MailUid = 501,
                Title = "Gift",
                Content = "For you",
                Rewards = { new KeyValuePair<string, double>("7002", 30) },
            });
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("NMainUi(Clone)")));
            var mails = Global.gApp.gSystemMgr.gMailMgr;
            // The mail manager keys mails by their uid as a string.
            Assert.True(game.RunUntil(() => mails.IsValid("501"), 10));
            string uid = mails.GetLocalData().UID;
            // The server records the draw against the account's UID once the client has fetched
            // the mail.
            Assert.True(game.Server.IsMailDrawn(uid, 501));

            double diamonds = Global.gApp.gGameItemFactory.GetItemCount(7002);
            GameRun.Click("NMainUi(Clone)/m_Mail");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("MailUI(Clone)"), 5));
            Assert.Equal("Gift", Start.Boot.Find("MailUI(Clone)/m_mailitem(Clone)/m_Title").GetComponent<Text>().text);

            GameRun.Click("MailUI(Clone)/m_mailitem(Clone)/m_Btn");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("MailUIDetails(Clone)"), 5));
            Assert.Equal("For you", Start.Boot.Find("MailUIDetails(Clone)/m_txt_mailContent").GetComponent<Text>().text);
            // Claiming grants the 30 diamonds and removes the mail from the valid set.
            GameRun.Click("MailUIDetails(Clone)/m_btn_claim");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CommonGetItemUI(Clone)"), 5));
            Assert.Equal(diamonds + 30, Global.gApp.gGameItemFactory.GetItemCount(7002));
            Assert.False(mails.IsValid("501"));
        }

        [Fact]
        public void MailsTheConditionsRuleOutAreNotKeptAndOnlyThoseOfAnotherNationAreSentBack()
        {
            string dir = GameRun.PlayedOnce();
            using var game = new GameRun(dir);
            // Three mails: one with no conditions, one for another nation, and one for a version
            // this client does not have.
            game.Server.AddMail(null, new GameServer.Mail { MailUid = 601, Title = "Plain" });
            game.Server.AddMail(null, new GameServer.Mail { MailUid = 602, Title = "Elsewhere", Conditions = { ["nation"] = "zz" } });
            game.Server.AddMail(null, new GameServer.Mail { MailUid = 603, Title = "Newer", Conditions = { ["version"] = "v_unseen" } });
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("NMainUi(Clone)")));
            var mails = Global.gApp.gSystemMgr.gMailMgr;
            string uid = mails.GetLocalData().UID;
            // The wait ends once the plain mail is drawn, so the conditions have been checked by
            // then.
            Assert.True(game.RunUntil(() => game.Server.IsMailDrawn(uid, 601), 10));

            // Only the plain mail is kept locally.
            Assert.Equal(new[] { "601" }, mails.GetAllMails().Keys);
            // The other nation's mail is drawn, while the version-bound one stays on the server.
            Assert.True(game.Server.IsMailDrawn(uid, 602));
            Assert.False(game.Server.IsMailDrawn(uid, 603));
        }

        [Fact]
        public void AServerClockFarFromTheDevicesTimeOpensTheTimeErrorAndStopsTheStart()
        {
            // The server clock runs two days ahead of the device.
            var clock = new GameServer.ServerOptions { Clock = () => System.DateTimeOffset.UtcNow.AddDays(2) };
            using var game = new GameRun(null, clock);
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("TimeErrorUI(Clone)"), 20));
            game.Run(1);
            // The start stops at the error: no battle scene is ever made.
            Assert.Null(Global.gApp.CurBattleScene);

            // Its one button quits the game.
            GameRun.Click("TimeErrorUI(Clone)/m_Confirm");
            Assert.True(UnityEngine.EngineLoop.QuitRequested);
        }

        [Fact]
        public void TheTowerSeasonOpensFromTheServerAndTheRankComesFromItsAnswer()
        {
            string dir = GameRun.PlayedOnce();
            using var game = new GameRun(dir);
            // Another player of the same tier already scored on the server.
            Send(game, DYSeasonDataServer.GetReq(new DYSeasonDataServerReq("Rival", "rival", 0, 100, 0, 0)));
            Send(game, DYSeasonChangeScoreServer.GetReq(new DYSeasonChangeScoreServerReq("rival", 0, 900)));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("NMainUi(Clone)")));

            // The season panel's own call (OpenTowerPvpUi), made while the system is still locked.
            var season = Global.gApp.gSystemMgr.gTowerPvpSeasonMgr;
            Assert.True(Open(game, season));
            Assert.Equal(1, season.GetSeason());
            // Rank 2 follows from the rival's 900 already on the server.
            Assert.Equal(2, season.GetRank());

            // With the server out of reach the open fails and the season kept stays.
            game.Server.Stop();
            Assert.False(Open(game, season));
            Assert.Equal((1, 2), (season.GetSeason(), season.GetRank()));
        }

        [Fact]
        public void AFinishedStageIsSettledWithTheServersRankOnTheNextOpen()
        {
            string dir = GameRun.PlayedOnce();
            // The server's clock lambda captures later, so assigning it below moves the server's
            // time without a restart.
            var later = System.TimeSpan.Zero;
            using var game = new GameRun(dir, new GameServer.ServerOptions { Clock = () => System.DateTimeOffset.UtcNow + later });
            Send(game, DYSeasonDataServer.GetReq(new DYSeasonDataServerReq("Rival", "rival", 0, 100, 0, 0)));
            Send(game, DYSeasonChangeScoreServer.GetReq(new DYSeasonChangeScoreServerReq("rival", 0, 900)));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("NMainUi(Clone)")));
            var season = Global.gApp.gSystemMgr.gTowerPvpSeasonMgr;
            Assert.True(Open(game, season));
            Assert.Equal(1, season.GetLocalData().Stage);
            // No settlement is pending while stage 1 is running.
            Assert.False(season.IsShowRankSettlement());

            // A week later on the server the first stage is over: its rewards are received.
            later = System.TimeSpan.FromDays(7);
            Assert.True(Open(game, season));
            var settled = season.GetLocalData().PvpSettlement;
            Assert.True(season.IsShowRankSettlement());
            // The settlement records season 1, stage 1 and rank 2, and the local stage moves to 2.
            Assert.Equal((1, 1, 2), (settled.SeasonId, settled.SeasonStage, settled.RankNum));
            Assert.Equal(2, season.GetLocalData().Stage);
        }

        [Fact]
        public void TheServersHotListShowsTheDebugButtonOnlyToTheAccountsItNames()
        {
            string dir = GameRun.PlayedOnce();
            string account;
            // The hot list names only another account, so the debug button stays hidden.
            using (var game = new GameRun(dir, new GameServer.ServerOptions { HotList = { "someone-else" } }))
            {
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("NMainUi(Clone)")));
                // The account that the first boot stored, reused to build the second server's
                // list.
                account = UnityEngine.PlayerPrefs.GetString("Account");
                Assert.False(GameRun.PanelOpen("NMainUi(Clone)/m_BtnDebug"));
            }
            using (var game = new GameRun(dir, new GameServer.ServerOptions { HotList = { account } }))
            {
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("NMainUi(Clone)")));
                GameRun.Click("NMainUi(Clone)/m_BtnDebug");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("DebugUI(Clone)"), 5));

                // Its item button: 1000 gold.
                double gold = Global.gApp.gGameItemFactory.GetItemCount(7001);
                // The input fields are filled directly before the add button is pressed.
                Start.Boot.Find("DebugUI(Clone)/m_ItemId").GetComponent<InputField>().text = "7001";
                Start.Boot.Find("DebugUI(Clone)/m_ItemNum").GetComponent<InputField>().text = "1000";
                GameRun.Click("DebugUI(Clone)/m_ItemAddBtn");
                Assert.Equal(gold + 1000, Global.gApp.gGameItemFactory.GetItemCount(7001));
            }
        }

        /// <summary>The season panel's own call (OpenTowerPvpUi): whether the server answered.</summary>
        internal static bool Open(GameRun game, MELVILIX.DataMgr.DYTowerPvpSeasonMgr season)
        {
            // opened stays null until the callback runs; the wait allows 10 seconds, and .Value is
            // reached only after the assert has seen an answer.
            bool? opened = null;
            // The manager's method is a coroutine, so it is started on gGlobal to run across
            // frames.
            Global.gApp.gGlobal.StartCoroutine(season.GetSeasonDataByServer(true, ok => opened = ok));
            Assert.True(game.RunUntil(() => opened != null, 10));
            return opened.Value;
        }

        static void Send(GameRun game, UnityEngine.Networking.UnityWebRequest request)
        {
            // Sends the request and waits up to 5 seconds for it to finish. Both kinds of season
            // request are then read with DYSeasonChangeScoreServer.GetResp, and a code of 0 is
            // required.
            var op = request.SendWebRequest();
            Assert.True(game.RunUntil(() => op.isDone, 5));
            Assert.Equal(0, DYSeasonChangeScoreServer.GetResp(request.downloadHandler.text).code);
        }
    }
}
