using System.Linq;
using MELVILIX;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The tower PvP season's rewards (DYTowerPvp_rewards): the list the season panel's bonus
    /// button opens, and the mail a scored stage sends when it is settled.
    /// </summary>
    public class TowerRewardsTests
    {
        static TDRankRewardsUI_rankRewards[] Bands() => UnityEngine.Object.FindObjectsOfType<TDRankRewardsUI_rankRewards>()
            .Where(b => b.gameObject.activeInHierarchy).OrderBy(b => b.transform.GetSiblingIndex()).ToArray();

        static (int item, string num)[] Rewards(TDRankRewardsUI_rankRewards band) =>
            band.GetComponentsInChildren<ItemIconNode>().Where(n => n.gameObject.activeInHierarchy)
                .Select(n => (int.Parse(n.ItemIcon.image.sprite.name.Substring("item_".Length)), n.ItemNum.text.text)).ToArray();

        [Fact]
        public void TheBonusButtonListsTheWeeklyBandsOfEachTierWithTheirRewards()
        {
            using var game = new GameRun();
            ChallengeTests.WinTheFirstPass(game);
            GameRun.Click("NMainUi(Clone)/m_Btn_tdPvp");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("TDPvpRankUI(Clone)"), 10));
            var season = Global.gApp.gSystemMgr.gTowerPvpSeasonMgr;
            Assert.Equal(1, season.GetLocalData().Stage);
            Assert.Equal(1, season.GetLocalData().CurRankTag);
            // The tier's name, and the new season's popup with its name and dates.
            Assert.Equal("Bronze league", GameRun.TextAt("TDPvpRankUI(Clone)/m_nametxt"));
            Assert.Equal("Tower league", GameRun.TextAt("TDNewSeason(Clone)/m_txt_seasonName"));
            Assert.Equal("Season: 2020.1.1 - 2039.12.31", GameRun.TextAt("TDNewSeason(Clone)/m_txt_seasonTime"));

            GameRun.Click("TDPvpRankUI(Clone)/m_bonusBtn");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("TDRankRewardsUI(Clone)"), 5));

            // Stage 1 of season 1 settles weekly (settlement type 1): tier 1's three bands, first
            // place first; the player's own place is marked.
            var bands = Bands();
            Assert.Equal(new[] { "1", "2-10", "11-50" }, bands.Select(b => b.txt_rankNum.text.text));
            Assert.Equal(new[] { (7002, "100"), (7001, "1000") }, Rewards(bands[0]));
            Assert.Equal(new[] { (7002, "50") }, Rewards(bands[1]));
            Assert.Equal(new[] { (7001, "500") }, Rewards(bands[2]));
            int place = season.GetRankNotMax();
            Assert.Equal(bands.Select(b => b.txt_rankNum.text.text == "1" ? place == 1
                    : place >= int.Parse(b.txt_rankNum.text.text.Split('-')[0]) && place <= int.Parse(b.txt_rankNum.text.text.Split('-')[1])),
                bands.Select(b => b.img_you.gameObject.activeSelf));

            // Tier 2's tab shows its own two bands, with no marker: the player is not in it.
            var tabs = UnityEngine.Object.FindObjectsOfType<TDRankRewardsUI_rankTab>()
                .Where(t => t.gameObject.activeInHierarchy).OrderBy(t => t.transform.GetSiblingIndex()).ToArray();
            Assert.Equal(new[] { "Bronze league", "Silver league" }, tabs.Select(t => t.rankName.text.text));
            Assert.True(ClickDispatcher.Click(tabs[1].gameObject));
            game.Run(0.1); // the pooled rows' old icons go at the frame's end
            bands = Bands();
            Assert.Equal(new[] { "1", "2-50" }, bands.Select(b => b.txt_rankNum.text.text));
            Assert.Equal(new[] { (7002, "200") }, Rewards(bands[0]));
            Assert.All(bands, b => Assert.False(b.img_you.gameObject.activeSelf));
        }

        [Fact]
        public void AScoredStageMailsTheRewardsOfThePlaceReachedAtItsEndByItself()
        {
            var options = new GameServer.ServerOptions();
            using var game = new GameRun(null, options);
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("BattleControlGuid(Clone)"), 30));
            Start.Boot.Command("click BattleControlGuid(Clone)/m_MaskBtn");
            Assert.True(game.PlayTheBattle("BattleWin(Clone)", 60));
            // Stage 1 (the season starts at 00:00 UTC) ends 15 s from now, before the main panel's
            // first season fetch sets the stage-end refresh.
            options.StageDurations[0] = System.TimeSpan.FromSeconds(System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() % 86400 + 15);
            Assert.True(game.TapUntilClosed("BattleWin(Clone)/m_Btn2"));
            var season = Global.gApp.gSystemMgr.gTowerPvpSeasonMgr;
            Assert.True(game.RunUntil(() => season.IsExistSeason(), 10));

            // A run's score goes to the server through the season's own call, as a finished run does.
            bool? sent = null;
            season.UpdatePlayerScore(1000, (_, ok, _) => sent = ok);
            Assert.True(game.RunUntil(() => sent != null, 5));
            Assert.True(sent.Value);
            Assert.False(GameRun.PanelOpen("NMainUi(Clone)/m_img_mailRP"));

            // At the stage's end, with no reopening, first of tier 1: its weekly band's rewards come
            // by mail and the main panel's mail button shows its red point.
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("NMainUi(Clone)/m_img_mailRP"), 30));
            Assert.Equal((1, 1000), (season.GetLocalData().PvpSettlement.RankNum, season.GetLocalData().PvpSettlement.Score));
            var mail = Assert.Single(Global.gApp.gSystemMgr.gMailMgr.GetAllMails().Values);
            Assert.Equal("613", mail.title);
            Assert.Equal("Season 1, stage 1: Bronze league place 1 rewards", mail.content);
            Assert.Equal(new[] { ("7002", 100.0), ("7001", 1000.0) }, mail.attachReward.Select(r => (r.rewardId, r.rewardNum)));
        }
    }
}
