using System.Linq;
using MELVILIX;
using MELVILIX.DataMgr;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The new player guides (DYGuide, DYGuideMgr): open after the first pass is won, each step
    /// shown by NewGuidUI on its button and moved on when the button is tapped.
    /// </summary>
    public class GuideTests
    {
        const int ChipTicket = 7003, EquipTicket = 7004, Wood = 4001, Iron = 4002, BlueCore = 4004;

        static DYGuideMgr Guides => Global.gApp.gSystemMgr.gGuideMgr;

        internal static int ShownStep(GameRun game)
        {
            game.RunUntil(() => Start.Boot.Find("NewGuidUI(Clone)/m_GuideNode1") != null, 3);
            return Start.Boot.Find("NewGuidUI(Clone)")?.GetComponent<NewGuidUI>().GuideItem.id ?? 0;
        }

        /// <summary>A tap on the first pass's last time-reward box on the main panel.</summary>
        internal static void TapTheLastRewardBox() =>
            Assert.True(ClickDispatcher.Click(UnityEngine.Object.FindObjectsOfType<NMainUi_btn_rewardsBox>().Where(b => b.gameObject.activeInHierarchy)
                .OrderBy(b => b.transform.GetSiblingIndex()).Last().transform.Find("m_rewardsBoxbg").gameObject));

        /// <summary>Starts on the folder until one shows what is awaited; at each start before, the
        /// player taps what the guide shown points at, which ends it.</summary>
        internal static GameRun StartPastTheGuides(string dir, System.Func<bool> awaited)
        {
            for (int start = 0; ; start++)
            {
                Assert.True(start < 6);
                var game = new GameRun(dir);
                Assert.True(game.RunUntil(() => awaited() || GameRun.PanelOpen("NewGuidUI(Clone)/m_GuideNode1"), 30));
                game.Run(1);
                if (awaited()) return game;
                string tap = Guides.GetCurGuidType() switch
                {
                    DYGuidType.EquipDraw => "CommonUI(Clone)/m_shop/icon",
                    DYGuidType.WeaponUp => "CommonUI(Clone)/m_weapon/icon",
                    DYGuidType.Equip => "CommonUI(Clone)/m_skill/icon",
                    DYGuidType.CampGuid => "CommonUI(Clone)/m_home/icon",
                    DYGuidType.Challenge => "NMainUi(Clone)/m_BtnChallenge",
                    _ => null, // the weapon draw's: the first pass's last reward box
                };
                if (tap != null) GameRun.Click(tap); else TapTheLastRewardBox();
                game.Run(1);
                game.Dispose();
            }
        }

        [Fact]
        public void TheWeaponDrawGuideLeadsFromTheFirstPassRewardBoxToTheShopsChipDraw()
        {
            using var game = new GameRun();
            ChallengeTests.WinTheFirstPass(game);

            // The first pass's last time reward box, then the reward's close button.
            Assert.Equal(61011, ShownStep(game));
            TapTheLastRewardBox();
            Assert.Equal(1, GameRun.Items.GetItemCount(ChipTicket));
            Assert.Equal(61012, ShownStep(game));
            GameRun.Click("CommonGetItemUI(Clone)/m_CloseBtn");

            // The shop's tab, then its single chip draw, paid with the box's ticket.
            Assert.Equal(61013, ShownStep(game));
            GameRun.Click("CommonUI(Clone)/m_shop/icon");
            Assert.Equal(61014, ShownStep(game));
            GameRun.Click("WeaponChipNode(Clone)/m_onceDrawNode");
            Assert.True(Guides.IsFinished(DYGuidType.WeaponDraw));
            Assert.False(Guides.HasGuid());
            Assert.Equal(0, GameRun.Items.GetItemCount(ChipTicket));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("DrawWeaponChipResultUI(Clone)"), 5));
        }

        [Fact]
        public void TheSecondPassesFirstWinPaysTheEquipmentDrawGuidesDrawAndTheCampsiteGuidesMainHall()
        {
            string dir = GameRun.NewDataDir();
            using (var game = new GameRun(dir))
            {
                PassThreeTests.WinTheSecondPass(game);
                // DYGeneralConfig 1044: an equipment ticket, wood, iron and a talent's cores.
                Assert.True(game.RunUntil(() => Guides.MatchGuid(DYGuidType.EquipDraw), 20));
                Assert.Equal(10, GameRun.Items.GetItemCount(BlueCore));
                game.OpenTab("m_shop", "ShopUI(Clone)");
                Assert.Equal(1, GameRun.Items.GetItemCount(EquipTicket));
                GameRun.Click("EquipDrawNode(Clone)/m_onceDrawNode");
                Assert.True(Guides.IsFinished(DYGuidType.EquipDraw));
                Assert.Equal(0, GameRun.Items.GetItemCount(EquipTicket));
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("DrawEquipResultUI(Clone)"), 5));
            }

            // The campsite guide leads to the Main Hall's upgrade, paid with that wood and iron,
            // then to its finish button.
            using var again = StartPastTheGuides(dir, () => Guides.MatchGuid(DYGuidType.CampGuid));
            string[] steps = { "CommonUI(Clone)/m_home/icon", "CampsiteUI(Clone)/node_zhuting/btn_upgrade", "CampUpgradeUI(Clone)/m_BtnUpgrade" };
            for (int i = 0; i < steps.Length; i++)
            {
                Assert.Equal(70011 + i, ShownStep(again));
                Assert.True(again.RunUntil(() => GameRun.PanelOpen(steps[i]), 5));
                GameRun.Click(steps[i]);
            }
            Assert.Equal(0, GameRun.Items.GetItemCount(Wood) + GameRun.Items.GetItemCount(Iron));
            Assert.Equal(70014, ShownStep(again));
        }
    }
}
