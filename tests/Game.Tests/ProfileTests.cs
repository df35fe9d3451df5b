/*
 * Each test boots the game through GameRun, drives it by clicking UI paths and typing into fields,
 * then checks player data and item counts on the managers under Global.gApp. Panel fetches an open
 * panel's component and Tip reads the newest on-screen tip; both are read right after the click
 * that should produce them. OpenGiftCode is shared setup for the two gift-code tests and has to
 * run straight after boot, because its first step closes the sign-in panel. The rename test reuses
 * one data directory across two GameRun instances, so the second start sees only what the first
 * one saved.
 */
using System.Linq;
using MELVILIX;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>The player's profile (rename), the gift code of the settings, the bag and its
    /// chests, and the currency bar's jump to the shop.</summary>
    public class ProfileTests
    {
        /// <summary>
        /// Item ids used as keys for the item counts. SupplyBox and OptionalChest are the items the
        /// two gift codes give.
        /// </summary>
        const int Diamond = 7002, Wood = 4001, SupplyBox = 9101, OptionalChest = 9102;

        /// <summary>
        /// Looks up the open panel by its DYUICfg key and casts it with as, so it yields null if
        /// the panel is not open or is of another type. The rename test fetches it again after each
        /// reopen so it reads the panel now shown.
        /// </summary>
        static T Panel<T>(string key) where T : DYBaseUI => Global.gApp.gUiMgr.GetOpenPanelCompent(key) as T;

        /// <summary>The newest tip on screen (an older one may still be showing).</summary>
        static string Tip()
        {
            // Find returns one tip clone, and its parent is the canvas that holds every tip. If no
            // tip exists, this line throws.
            var canvas = Start.Boot.Find("GameTipsUi(Clone)").transform.parent;
            // Walks the children from the last sibling down and returns the first tip it meets.
            // The loop has no lower bound, but it always finds a match because the tip found above
            // is one of these children.
            for (int i = canvas.childCount - 1; ; i--)
                if (canvas.GetChild(i).name == "GameTipsUi(Clone)")
                    return canvas.GetChild(i).Find("m_txt_tips").GetComponent<Text>().text;
        }

        [Fact]
        public void TheRenamePanelOffersARandomNameRefusesAForbiddenOneAndChargesFromTheSecondRename()
        {
            // A fresh directory, so the later start on the same directory reads only this test's
            // save.
            string dir = GameRun.NewDataDir();
            using (var game = GameRun.BootToMainPanel(dir))
            {
                var player = Global.gApp.gSystemMgr.gPlayerDataMgr;
                GameRun.Click("SignInUI(Clone)/m_CloseBtn");
                Assert.Equal("Player", GameRun.TextAt("CommonUI(Clone)/m_NickName"));

                // The head icon opens the rename panel; an unnamed player is offered a name of
                // DYRandomName, and the first rename is free.
                GameRun.Click("CommonUI(Clone)/m_UserMsg");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("ChangeNameUI(Clone)"), 5));
                var ui = Panel<ChangeNameUI>(DYUICfg.ChangeNameUI);
                // Collects every language column of each random-name row, so the check holds
                // whichever language the game offers the name in.
                var names = Global.gApp.gGameData.RandomNameConfig.items
                    .SelectMany(r => new[] { r.en, r.zh, r.zh_tw, r.ja, r.ko, r.de, r.fr, r.ru }).ToList();
                Assert.Contains(ui.enter.inputField.text, names);
                GameRun.Click("ChangeNameUI(Clone)/m__btn_random");
                Assert.Contains(ui.enter.inputField.text, names);
                Assert.True(GameRun.PanelOpen("ChangeNameUI(Clone)/m_txt_freeTips"));
                Assert.False(GameRun.PanelOpen("ChangeNameUI(Clone)/m_txt_priceTips"));

                // A word of DYForbiddenName, even spread out and in capitals, is refused with its tip.
                Start.Boot.Command("type ChangeNameUI(Clone)/m_enter The A.d.M.i.N");
                GameRun.Click("ChangeNameUI(Clone)/m_CofirmBtn");
                Assert.Equal("This name cannot be used", Tip());
                // The saved name stays empty until a rename succeeds, even though the head shows
                // "Player".
                Assert.Equal("", player.Name);
                Assert.True(GameRun.PanelOpen("ChangeNameUI(Clone)"));

                // A clean name is saved trimmed, free, and shown on the head.
                double diamonds = Items.GetItemCount(Diamond);
                Start.Boot.Command("type ChangeNameUI(Clone)/m_enter   Nova");
                GameRun.Click("ChangeNameUI(Clone)/m_CofirmBtn");
                Assert.Equal("Nova", player.Name);
                Assert.Equal(1, player.RenameCount);
                Assert.Equal(diamonds, Items.GetItemCount(Diamond));
                Assert.True(game.RunUntil(() => !GameRun.PanelOpen("ChangeNameUI(Clone)"), 5));
                Assert.Equal("Nova", GameRun.TextAt("CommonUI(Clone)/m_NickName"));

                // The next rename costs the price of DYGeneralConfig 1102: 100 diamonds.
                GameRun.Click("CommonUI(Clone)/m_UserMsg");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("ChangeNameUI(Clone)"), 5));
                ui = Panel<ChangeNameUI>(DYUICfg.ChangeNameUI);
                // The panel reopens holding the current name, and confirming that name unchanged
                // only brings up its tip.
                Assert.Equal("Nova", ui.enter.inputField.text);
                Assert.Equal("100", GameRun.TextAt("ChangeNameUI(Clone)/m_txt_priceTips"));
                GameRun.Click("ChangeNameUI(Clone)/m_CofirmBtn");
                Assert.Equal("The name is unchanged", Tip());
                // The player holds exactly the price.
                Items.ReduceItem(DYItemDTO.GetItemDto(Diamond, diamonds, DYBehaviorTypeConstVal.ReName));
                Items.AddItem(DYItemDTO.GetItemDto(Diamond, 100, DYBehaviorTypeConstVal.GiftCode));
                Start.Boot.Command("type ChangeNameUI(Clone)/m_enter Vega");
                GameRun.Click("ChangeNameUI(Clone)/m_CofirmBtn");
                Assert.Equal("Vega", player.Name);
                Assert.Equal(0, Items.GetItemCount(Diamond));

                // Without the price the rename is refused.
                GameRun.Click("CommonUI(Clone)/m_UserMsg");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("ChangeNameUI(Clone)"), 5));
                Start.Boot.Command("type ChangeNameUI(Clone)/m_enter Orion");
                GameRun.Click("ChangeNameUI(Clone)/m_CofirmBtn");
                Assert.Equal("Not enough items", Tip());
                Assert.Equal("Vega", player.Name);
                // Lets a few frames pass before disposal so the last state can be written for the
                // next start.
                game.Run(0.2);
            }

            // Saved: the next start shows the new name.
            using (var again = new GameRun(dir))
            {
                // Waits for the currency bar with RunUntil's default time limit before reading the
                // saved data.
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("CommonUI(Clone)")));
                Assert.Equal("Vega", Global.gApp.gSystemMgr.gPlayerDataMgr.Name);
                // Two renames are counted, the free one and the paid one. The refused attempts do
                // not add to the count.
                Assert.Equal(2, Global.gApp.gSystemMgr.gPlayerDataMgr.RenameCount);
            }
        }

        /// <summary>Settings from the main panel's function list, then the gift code window.</summary>
        static void OpenGiftCode(GameRun game)
        {
            // Assumes the sign-in panel is up, as it is right after BootToMainPanel.
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            GameRun.Click("NMainUi(Clone)/m_Fonction");
            GameRun.Click("NMainUi(Clone)/m_Config");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("GameConfigUI(Clone)"), 5));
            GameRun.Click("GameConfigUI(Clone)/m_btn_giftCode");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("GiftCodeUI(Clone)"), 5));
        }

        [Fact]
        public void AGiftCodeGivesSupplyBoxesOnceAndTheBagShowsAndOpensThem()
        {
            using var game = GameRun.BootToMainPanel();
            OpenGiftCode(game);
            // A word that matches no code gives only the invalid tip and adds nothing.
            Start.Boot.Command("type GiftCodeUI(Clone)/m_enter nothing");
            GameRun.Click("GiftCodeUI(Clone)/m_ConvertBtn");
            Assert.Equal("Invalid gift code", Tip());

            // The code of DYGeneralConfig 9000, in any case, gives two supply boxes.
            Start.Boot.Command("type GiftCodeUI(Clone)/m_enter Supply2026");
            GameRun.Click("GiftCodeUI(Clone)/m_ConvertBtn");
            Assert.Equal(2, Items.GetItemCount(SupplyBox));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CommonGetItemUI(Clone)") && !GameRun.PanelOpen("GiftCodeUI(Clone)"), 5));
            // Redeeming closes the gift code window but leaves the settings panel open, so its
            // button reopens the window.
            GameRun.Click("GameConfigUI(Clone)/m_btn_giftCode");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("GiftCodeUI(Clone)"), 5));
            // The same code in capitals is still recognised and refused as already used, so the
            // count stays at 2.
            Start.Boot.Command("type GiftCodeUI(Clone)/m_enter SUPPLY2026");
            GameRun.Click("GiftCodeUI(Clone)/m_ConvertBtn");
            Assert.Equal("This gift code has already been used", Tip());
            Assert.Equal(2, Items.GetItemCount(SupplyBox));

            // The bag lists the boxes (a bag item) and badges them as new.
            Assert.True(GameRun.PanelOpen("NMainUi(Clone)/m_img_BagRP"));
            GameRun.Click("NMainUi(Clone)/m_Bag");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("BagUI(Clone)"), 5));
            // The bag manager lists only the supply box, and it does so once even though two are
            // held.
            Assert.Equal(new[] { SupplyBox }, Global.gApp.gSystemMgr.gBagItemMgr.GetBagItems().Select(i => i.ItemId));
            var cell = UnityEngine.Object.FindObjectsOfType<BagUI_itemNode>()
                .Single(c => c.gameObject.activeInHierarchy && c.GetItemId() == SupplyBox);
            // One cell shows both boxes as a stack of 2.
            Assert.Equal("2", GameRun.TextAt("BagUI(Clone)/m_itemNode(Clone)/ItemIconNode(Clone)/m_ItemNum"));
            Assert.True(cell.rp.gameObject.activeSelf);

            // Its details carry the item's texts and a use button; using opens both boxes.
            Assert.True(ClickDispatcher.Click(cell.btn.gameObject));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("ItemDescUI(Clone)/m_UseBtn"), 5));
            // Opening the item's details clears its new badge.
            Assert.False(cell.rp.gameObject.activeSelf);
            Assert.Equal("Supply box", GameRun.TextAt("ItemDescUI(Clone)/m_itemNode(Clone)/m_itemname"));
            Assert.StartsWith("Open the <color=", GameRun.TextAt("ItemDescUI(Clone)/m_itemNode(Clone)/m_descTxt"));
            double diamonds = Items.GetItemCount(Diamond), wood = Items.GetItemCount(Wood);
            GameRun.Click("ItemDescUI(Clone)/m_UseBtn");
            // DYDrop 9101 per box: 50 diamonds and 5 wood.
            Assert.Equal(0, Items.GetItemCount(SupplyBox));
            // Two boxes at 50 diamonds and 5 wood each: 2 × 50 = 100 diamonds and 2 × 5 = 10 wood.
            Assert.Equal(diamonds + 100, Items.GetItemCount(Diamond));
            Assert.Equal(wood + 10, Items.GetItemCount(Wood));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CommonGetItemUI(Clone)") && !GameRun.PanelOpen("ItemDescUI(Clone)"), 5));
            // Once the count reaches 0, the box's cell leaves the bag.
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<BagUI_itemNode>(),
                c => c.gameObject.activeInHierarchy && c.GetItemId() == SupplyBox);
        }

        [Fact]
        public void AnOptionalChestFromAGiftCodeIsOpenedInTheBagForTheOneChoiceTaken()
        {
            using var game = GameRun.BootToMainPanel();
            OpenGiftCode(game);
            // The code of DYGeneralConfig 9001 gives one optional chest.
            Start.Boot.Command("type GiftCodeUI(Clone)/m_enter chest2026");
            GameRun.Click("GiftCodeUI(Clone)/m_ConvertBtn");
            Assert.Equal(1, Items.GetItemCount(OptionalChest));

            GameRun.Click("NMainUi(Clone)/m_Bag");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("BagUI(Clone)"), 5));
            var cell = UnityEngine.Object.FindObjectsOfType<BagUI_itemNode>()
                .Single(c => c.gameObject.activeInHierarchy && c.GetItemId() == OptionalChest);
            Assert.True(ClickDispatcher.Click(cell.btn.gameObject));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("ItemDescUI(Clone)/m_UseBtn"), 5));
            GameRun.Click("ItemDescUI(Clone)/m_UseBtn");

            // The choose-one panel offers its two drops (DYDrop 9102, 9103), the first picked;
            // the player picks the wood and takes it: only the wood comes, the chest goes.
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("ChooseItemUI(Clone)"), 5));
            // Keeps only the active cells that carry a reward, which are the offered choices.
            var choices = UnityEngine.Object.FindObjectsOfType<ChooseItemUI_FastOfflineReward>()
                .Where(c => c.gameObject.activeInHierarchy && c._reward != null).ToList();
            // Sorting by id in descending order puts Diamond (7002) before Wood (4001), so the
            // expected order does not depend on the order FindObjectsOfType returns.
            Assert.Equal(new[] { Diamond, Wood }, choices.Select(c => c._itemItem.id).OrderByDescending(id => id));
            // The lit background marks the current pick. In the same descending order, the diamond
            // is lit and the wood is not.
            Assert.Equal(new[] { true, false }, choices.OrderByDescending(c => c._itemItem.id).Select(c => c.lightbg.gameObject.activeSelf));
            double diamonds = Items.GetItemCount(Diamond), wood = Items.GetItemCount(Wood);
            // Tapping the wood's choose image moves the pick to it before the take button is
            // pressed.
            Assert.True(ClickDispatcher.Click(choices.Single(c => c._itemItem.id == Wood).img_choose.gameObject));
            GameRun.Click("ChooseItemUI(Clone)/m_chooseBtn");
            // The wood choice pays 20 wood, while the diamonds stay as they were.
            Assert.Equal(wood + 20, Items.GetItemCount(Wood));
            Assert.Equal(diamonds, Items.GetItemCount(Diamond));
            Assert.Equal(0, Items.GetItemCount(OptionalChest));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CommonGetItemUI(Clone)") && !GameRun.PanelOpen("ChooseItemUI(Clone)"), 5));
        }

        [Fact]
        public void TheCurrencyBarsGoldButtonJumpsToTheShop()
        {
            using var game = GameRun.BootToMainPanel();
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            // DYJumpPage 10011: the shop system, scrolled to its gold page; open for this player.
            Assert.Equal(0, Global.gApp.gSystemMgr.GetDirectState(JumpPageID.AddGold));
            Assert.False(GameRun.PanelOpen("ShopUI(Clone)"));
            GameRun.Click("CommonUI(Clone)/m_Gold");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("ShopUI(Clone)"), 5));
            // The common bar's current menu switches to the shop tab. The enum is cast to int to
            // match GetCurMenum.
            Assert.Equal((int)CommonMenuEnum.Shop, Panel<CommonUI>(DYUICfg.CommonUI).GetCurMenum());
        }
    }
}
