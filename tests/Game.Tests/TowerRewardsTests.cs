using System.Linq;
using MELVILIX;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The tower PvP season's reward list (DYTowerPvp_rewards), opened from its panel's bonus
    /// button: the bands of the tier shown, each with its placement span and rewards.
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
            Assert.Equal(2, tabs.Length);
            Assert.True(ClickDispatcher.Click(tabs[1].gameObject));
            game.Run(0.1); // the pooled rows' old icons go at the frame's end
            bands = Bands();
            Assert.Equal(new[] { "1", "2-50" }, bands.Select(b => b.txt_rankNum.text.text));
            Assert.Equal(new[] { (7002, "200") }, Rewards(bands[0]));
            Assert.All(bands, b => Assert.False(b.img_you.gameObject.activeSelf));
        }
    }
}
