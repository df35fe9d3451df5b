using System.Linq;
using MELVILIX;
using MELVILIX.DataMgr;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>The shop and the weapon panel, opened from the main panel's bottom menu.</summary>
    public class ShopWeaponTests
    {
        const int Gold = 7001, Diamond = 7002;

        static GoldShopNode_goldSale GoldTile(DYShop_GoldsSaleItem row) =>
            UnityEngine.Object.FindObjectsOfType<GoldShopNode_goldSale>()
                .Single(t => t.gameObject.activeInHierarchy && t.goldSaleIcon.image.sprite?.name == row.icon);

        [Fact]
        public void TheShopSellsAGoldPackForDiamondsAndTheAdGoldPackAfterTheVideo()
        {
            string dir = GameRun.NewDataDir();
            double gold, diamonds;
            DYShop_GoldsSaleItem pack, ad;
            using (var game = GameRun.BootToMainPanel(dir))
            {
                game.OpenTab("m_shop", "ShopUI(Clone)");
                var rows = Global.gApp.gGameData.Shop_GoldsSale.items;
                pack = rows.First(r => r.price.Length == 2 && r.price[0] == Diamond);
                ad = rows.First(r => r.price.Length == 1);
                double gold0 = Items.GetItemCount(Gold), diamonds0 = Items.GetItemCount(Diamond);

                // The pack: its diamonds go, its gold (scaled by the pass reached) comes.
                Assert.True(ClickDispatcher.Click(GoldTile(pack).gameObject));
                Assert.Equal(diamonds0 - pack.price[1], Items.GetItemCount(Diamond));
                double packGold = DYDropMgr.DropGoldCount(Gold, pack.content[1]);
                Assert.Equal(gold0 + packGold, Items.GetItemCount(Gold));
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("CommonGetItemUI(Clone)"), 5));

                // The ad pack: the rewarded video plays to its end, then its gold comes and one of
                // the day's views is used.
                Assert.True(ClickDispatcher.Click(GoldTile(ad).gameObject));
                double expected = gold0 + packGold + DYDropMgr.DropGoldCount(Gold, ad.content[1]);
                Assert.True(game.RunUntil(() => Items.GetItemCount(Gold) == expected, 5));
                var shop = Global.gApp.gSystemMgr.gShopMgr;
                Assert.Equal($"{shop.ADShopGoldCount - 1}/{shop.ADShopGoldCount}", GoldTile(ad).txt_goldFree.text.text);
                gold = Items.GetItemCount(Gold);
                diamonds = Items.GetItemCount(Diamond);
                game.Run(0.2); // the managers write their saves on the next frames
            }

            // Saved: a third start reads the same currencies and the used view back.
            using (var again = new GameRun(dir))
            {
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("CommonUI(Clone)")));
                Assert.Equal(gold, Items.GetItemCount(Gold));
                Assert.Equal(diamonds, Items.GetItemCount(Diamond));
                var shop = Global.gApp.gSystemMgr.gShopMgr;
                Assert.Equal(shop.ADShopGoldCount - 1, shop.GetADGlodCount(ad));
            }
        }

        [Fact]
        public void ADiamondPackForRealMoneyStaysUnpaidAndGrantsNothing()
        {
            using var game = GameRun.BootToMainPanel();
            game.OpenTab("m_shop", "ShopUI(Clone)");
            double diamonds = Items.GetItemCount(Diamond);
            var tile = UnityEngine.Object.FindObjectsOfType<DiamondSaleNode_diamondSale>()
                .Single(t => t.gameObject.activeInHierarchy && t.DiamondsSale != null);

            // No store: the payment answers unpaid, the game says so and grants nothing.
            Assert.True(ClickDispatcher.Click(tile.gameObject));
            Assert.True(game.RunUntil(() => Start.Boot.Screen().Contains("Purchase failed"), 5));
            game.Run(0.5);
            Assert.Equal(diamonds, Items.GetItemCount(Diamond));

            // Only the test's own word makes the same click a paid one: then the row's diamonds
            // come (doubled on the product's first charge).
            GameRun.Paid(() =>
            {
                Assert.True(ClickDispatcher.Click(tile.gameObject));
                Assert.True(game.RunUntil(() => Items.GetItemCount(Diamond) > diamonds, 5));
            });
            Assert.Equal(diamonds + 2 * tile.DiamondsSale.content[1], Items.GetItemCount(Diamond));
        }

        [Fact]
        public void TheWeaponPanelLevelsTheStartingWeaponUpForGold()
        {
            using var game = GameRun.BootToMainPanel();
            game.OpenTab("m_weapon", "WeaponUI(Clone)");
            var weapon = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();
            var card = WeaponCard(weapon.Id);
            int lv = weapon.Lv;
            double gold = Items.GetItemCount(Gold);
            double cost = Global.gApp.gGameData.WeaponLevel.Get(lv).goldCost;

            Assert.True(ClickDispatcher.Click(card.UpBtn.gameObject));
            Assert.Equal(lv + 1, Global.gApp.gSystemMgr.gWeaponMgr.GetItemById(weapon.Id).Lv);
            Assert.Equal(gold - cost, Items.GetItemCount(Gold));
            // The card shows the new level and the next level's price.
            int maxLv = Global.gApp.gSystemMgr.gWeaponMgr.GetWeaponMaxLvByQuality(weapon);
            Assert.Equal($"{lv + 1}/{maxLv}", card.WeaponLvTxt.text.text);
            Assert.Equal(Global.gApp.gGameData.WeaponLevel.Get(lv + 1).goldCost.ToString(), card.CmNum.text.text);
        }

        [Fact]
        public void WithTooLittleGoldTheLevelUpIsRefusedAndDiamondsAreOffered()
        {
            using var game = GameRun.BootToMainPanel();
            game.OpenTab("m_weapon", "WeaponUI(Clone)");
            var weapon = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();
            int lv = weapon.Lv;
            double cost = Global.gApp.gGameData.WeaponLevel.Get(lv).goldCost;
            Items.ReduceItem(DYItemDTO.GetItemDto(Gold, Items.GetItemCount(Gold) - (cost - 1), 2));

            Assert.True(ClickDispatcher.Click(WeaponCard(weapon.Id).UpBtn.gameObject));
            Assert.Equal(lv, Global.gApp.gSystemMgr.gWeaponMgr.GetItemById(weapon.Id).Lv);
            Assert.Equal(cost - 1, Items.GetItemCount(Gold));
            // The missing gold is offered for diamonds at the gold pack's price.
            var exchange = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CurrencyExchangeUI) as CurrencyExchangeUI;
            Assert.NotNull(exchange);
            var pack = Global.gApp.gGameData.Shop_GoldsSale.items.First(r => r.price.Length == 2);
            Assert.Equal(pack.price[1].ToString(), exchange.ExchangePrice.text.text);
        }
    }
}
