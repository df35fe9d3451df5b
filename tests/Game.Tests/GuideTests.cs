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
        const int ChipTicket = 7003;

        internal static int ShownStep(GameRun game)
        {
            game.RunUntil(() => Start.Boot.Find("NewGuidUI(Clone)/m_GuideNode1") != null, 3);
            return Start.Boot.Find("NewGuidUI(Clone)")?.GetComponent<NewGuidUI>().GuideItem.id ?? 0;
        }

        [Fact]
        public void TheWeaponDrawGuideLeadsFromTheFirstPassRewardBoxToTheShopsChipDraw()
        {
            using var game = new GameRun();
            ChallengeTests.WinTheFirstPass(game);
            var guides = Global.gApp.gSystemMgr.gGuideMgr;

            // The first pass's last time reward box, then the reward's close button.
            Assert.Equal(61011, ShownStep(game));
            var box = UnityEngine.Object.FindObjectsOfType<NMainUi_btn_rewardsBox>()
                .Where(b => b.gameObject.activeInHierarchy).OrderBy(b => b.transform.GetSiblingIndex()).Last();
            Assert.True(ClickDispatcher.Click(box.transform.Find("m_rewardsBoxbg").gameObject));
            Assert.Equal(1, GameRun.Items.GetItemCount(ChipTicket));
            Assert.Equal(61012, ShownStep(game));
            GameRun.Click("CommonGetItemUI(Clone)/m_CloseBtn");

            // The shop's tab, then its single chip draw, paid with the box's ticket.
            Assert.Equal(61013, ShownStep(game));
            GameRun.Click("CommonUI(Clone)/m_shop/icon");
            Assert.Equal(61014, ShownStep(game));
            GameRun.Click("WeaponChipNode(Clone)/m_onceDrawNode");
            Assert.True(guides.IsFinished(DYGuidType.WeaponDraw));
            Assert.False(guides.HasGuid());
            Assert.Equal(0, GameRun.Items.GetItemCount(ChipTicket));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("DrawWeaponChipResultUI(Clone)"), 5));
        }
    }
}
