using System.Linq;
using MELVILIX;
using MELVILIX.DataMgr;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>
    /// The unlock popup (DYUnlockSystemShow): winning the first pass opens the challenges, and
    /// the main panel shows it once, then flies its icon to the challenge button.
    /// </summary>
    public class UnlockShowTests
    {
        [Fact]
        public void WinningTheFirstPassShowsTheChallengeUnlockOnceOnTheMainPanel()
        {
            using var game = new GameRun();
            ChallengeTests.LeaveTheFirstPassWon(game);
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("UnlockSystemUI(Clone)"), 5));
            Assert.True(Global.gApp.gSystemMgr.gUnlockSystemShowMgr.HasMainMenuUIShow(1));
            // The popup takes the place of the day's popups: no sign-in under it.
            Assert.False(GameRun.PanelOpen("SignInUI(Clone)"));

            // After its delay it names the system; a tap flies the icon to the button and closes.
            Assert.True(game.RunUntil(() => GameRun.TextAt("UnlockSystemUI(Clone)/m_txt_unlockTip") == "Challenge unlocked", 3));
            GameRun.Click("UnlockSystemUI(Clone)/m_img_mask");
            Assert.True(game.RunUntil(() => !GameRun.PanelOpen("UnlockSystemUI(Clone)"), 5));
            Assert.True(GameRun.PanelOpen("NMainUi(Clone)/m_BtnChallenge/effect_unlock"));
        }
    }

    /// <summary>
    /// The shop's equipment draw, paid with an equipment ticket (7004): the piece drawn lands in
    /// the equipment list.
    /// </summary>
    public class ShopDrawTests
    {
        const int EquipTicket = 7004, Gloves = 12001;

        [Fact]
        public void AnEquipmentTicketPaysForOneEquipmentDrawWhosePieceLandsInTheEquipmentList()
        {
            using var game = GameRun.BootToMainPanel();
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            // One ticket comes in through the game's own item call (as a reward would).
            Items.AddItem(DYItemDTO.GetItemDto(EquipTicket, 1, 1));
            Assert.Empty(Global.gApp.gSystemMgr.gEquipMgr.GetEquipAll());

            Assert.True(ClickDispatcher.Click(Start.Boot.Find("CommonUI(Clone)/m_shop/icon")));
            const string node = "ShopUI(Clone)/m_Cntentnt/EquipDrawNode(Clone)";
            Assert.True(game.RunUntil(() => GameRun.PanelOpen(node), 5));
            Assert.Equal("1/1", GameRun.TextAt(node + "/m_txt_onceBoxTickets"));

            // The single draw pays with the ticket, not diamonds.
            double diamonds = Items.GetItemCount(DYSpecialItemIdConstVal.Diamond);
            GameRun.Click(node + "/m_onceDrawNode");
            Assert.Equal(0, Items.GetItemCount(EquipTicket));
            Assert.Equal(diamonds, Items.GetItemCount(DYSpecialItemIdConstVal.Diamond));

            // Drop 10003: one pair of white gloves, now a piece in the equipment list.
            var reward = Assert.Single(Global.gApp.gSystemMgr.gShopDrawMgr.AllDrawReward);
            Assert.Equal(Gloves, reward.itemId);
            Assert.Equal(1, reward.num);
            var piece = Assert.Single(Global.gApp.gSystemMgr.gEquipMgr.GetEquipAll());
            Assert.Equal(RankId.White, piece.GetRank());
            Assert.False(piece.IsWear());

            // The chest of the best quality drawn opens over the shop.
            Assert.True(GameRun.PanelOpen("DrawEquipResultUI(Clone)/m_boxquality1"));
            Assert.False(GameRun.PanelOpen("DrawEquipResultUI(Clone)/m_boxquality4"));
            // The opened chest lists the piece as the other items are, with no weapon reveal; closing the list closes the chest.
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CommonGetItemUI(Clone)"), 5));
            Assert.False(GameRun.PanelOpen("GetNewWPUI(Clone)"));
            GameRun.Click("CommonGetItemUI(Clone)/m_CloseBtn");
            Assert.True(game.RunUntil(() => !GameRun.PanelOpen("DrawEquipResultUI(Clone)"), 5));

            // The preview lists the pieces the draw gives; the first is selected and named.
            GameRun.Click(node + "/m_btn_preview");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("EquipmentDetailUI(Clone)"), 5));
            Assert.Equal("Leather gloves", GameRun.TextAt("EquipmentDetailUI(Clone)/m_equ_name"));
        }
    }
}
