using System.Linq;
using MELVILIX;
using MELVILIX.DataMgr;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The shop's weapon-chip draw, paid with chip tickets (7003), opened from the shop tab.</summary>
    public class DrawTests
    {
        const int Gold = 7001, ChipTicket = 7003, Chip = 2101;

        static PribeLorItemFactory Items => Global.gApp.gGameItemFactory;

        static void OpenShop(GameRun game)
        {
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            Assert.True(ClickDispatcher.Click(Start.Boot.Find("CommonUI(Clone)/m_shop/icon")));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("ShopUI(Clone)/m_Cntentnt/WeaponChipNode(Clone)"), 5));
        }

        [Fact]
        public void ChipTicketsBoughtInTheDailyShopPayForAChipDrawWhoseChipsShowAndAreInTheBag()
        {
            using var game = GameRun.BootToMainPanel();
            OpenShop(game);

            // The daily shop's tile sells 5 chip tickets for 200 gold.
            var ticketTile = UnityEngine.Object.FindObjectsOfType<DailyShopNode_dailyShopSale>()
                .Single(t => t.gameObject.activeInHierarchy
                    && t.GetComponentsInChildren<Image>().Any(i => i.sprite?.name == "item_" + ChipTicket));
            double gold = Items.GetItemCount(Gold);
            Assert.True(ClickDispatcher.Click(ticketTile.gameObject));
            Assert.Equal(gold - 200, Items.GetItemCount(Gold));
            Assert.Equal(5, Items.GetItemCount(ChipTicket));
            GameRun.Click("CommonGetItemUI(Clone)/m_CloseBtn");
            Assert.True(game.RunUntil(() => !GameRun.PanelOpen("CommonGetItemUI(Clone)"), 5));

            // The single draw reads the tickets held, and pays with one ticket, not diamonds.
            Assert.Equal("5/1", GameRun.TextAt("WeaponChipNode(Clone)/m_txt_onceBoxTickets"));
            double diamonds = Items.GetItemCount(DYSpecialItemIdConstVal.Diamond);
            GameRun.Click("WeaponChipNode(Clone)/m_onceDrawNode");
            Assert.Equal(4, Items.GetItemCount(ChipTicket));
            Assert.Equal(diamonds, Items.GetItemCount(DYSpecialItemIdConstVal.Diamond));
            Assert.Equal("4/1", GameRun.TextAt("WeaponChipNode(Clone)/m_txt_onceBoxTickets"));

            // Drop 10012: 2 or 3 weapon chips, in the bag and in the draw's reward list.
            var reward = Assert.Single(Global.gApp.gSystemMgr.gShopDrawMgr.AllDrawReward);
            Assert.Equal(Chip, reward.itemId);
            Assert.InRange(reward.num, 2, 3);
            Assert.Equal(reward.num, Items.GetItemCount(Chip));

            // The box opens, then the reward panel shows the chips.
            Assert.True(GameRun.PanelOpen("DrawWeaponChipResultUI(Clone)"));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CommonGetItemUI(Clone)"), 6));
            var tile = Assert.Single(Start.Boot.Find("CommonGetItemUI(Clone)").GetComponentsInChildren<ItemIconNode>(),
                n => n.gameObject.activeInHierarchy);
            Assert.Equal("item_" + Chip, tile.ItemIcon.image.sprite.name);
            Assert.Equal(reward.num.ToString(), tile.ItemNum.text.text);
        }
    }
}
