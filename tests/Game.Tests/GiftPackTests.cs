using MELVILIX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>The gift packs on the main panel's left column: the piggy bank, the first-charge gift and its upgrade, the daily pack, the weapon offer.</summary>
    public class GiftPackTests
    {
        const int Diamond = 7002;

        [Fact]
        public void ThePiggyBankFillsWithPlayTimeAndOnlyAPaidPurchaseBreaksItOpen()
        {
            using var game = new GameRun();
            var bank = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo();
            ChallengeTests.LeaveTheFirstPassWon(game);

            // The first pass's 10 seconds of a minute to fill (config 1037): a sixth of the 300 diamonds.
            Assert.Equal(50, bank.GetStorage());
            Assert.False(bank.IsFull());
            Assert.Equal("50", GameRun.TextAt("NMainUi(Clone)/m_ChargeCount"));
            GameRun.Click("NMainUi(Clone)/m_PiggyBank");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("PiggyBankUI(Clone)"), 5));
            Assert.Equal("50", GameRun.TextAt("PiggyBankUI(Clone)/m_diamond_count"));
            Assert.Equal("300", GameRun.TextAt("PiggyBankUI(Clone)/m_total_diamond_count"));

            // Not full: the buy button only tells so, and no purchase is asked.
            GameRun.Click("PiggyBankUI(Clone)/m_buy_btn");
            Assert.True(game.RunUntil(() => Start.Boot.Screen().Contains("The piggy bank is not full yet"), 5));
            Assert.True(GameRun.PanelOpen("PiggyBankUI(Clone)/m_buy_btn_gray"));
            GameRun.Click("PiggyBankUI(Clone)/m_btn_close");
            Assert.True(game.RunUntil(() => !GameRun.PanelOpen("PiggyBankUI(Clone)"), 5));

            // A won pass counts its whole time limit: the next pass's minute (as the battle scene
            // counts it when its time runs out) fills the bank; the main panel shows it full.
            var minute = new DYPassInfo(100002);
            minute.ClearTime();
            Global.gApp.gSystemMgr.gPiggyBankMgr.OnPassEnd(minute);
            Assert.True(bank.IsFull());
            Assert.Equal(300, bank.GetStorage());
            Assert.Equal(250, bank.GetDiamondChange());
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("NMainUi(Clone)/m_full_txt"), 5));
            Assert.False(GameRun.PanelOpen("NMainUi(Clone)/m_ChargeCount"));

            // Full: the store answers unpaid and the bank stays whole.
            double diamonds = Items.GetItemCount(Diamond);
            GameRun.Click("NMainUi(Clone)/m_PiggyBank");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("PiggyBankUI(Clone)/m_count_down"), 5));
            Assert.False(GameRun.PanelOpen("PiggyBankUI(Clone)/m_buy_btn_gray"));
            GameRun.Click("PiggyBankUI(Clone)/m_buy_btn");
            Assert.True(game.RunUntil(() => Start.Boot.Screen().Contains("Purchase failed"), 5));
            game.Run(0.3);
            Assert.Equal(diamonds, Items.GetItemCount(Diamond));
            Assert.True(GameRun.PanelOpen("PiggyBankUI(Clone)/m_detail"));

            // Paid (the test's own word): broken open, its 300 diamonds come, and it rests until the next tier's wait is over.
            GameRun.Paid(() =>
            {
                GameRun.Click("PiggyBankUI(Clone)/m_buy_btn");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("PiggyBankUI(Clone)/m_succee"), 5));
            });
            Assert.Equal(diamonds + 300, Items.GetItemCount(Diamond));
            Assert.Equal("300", GameRun.TextAt("PiggyBankUI(Clone)/m_suceess_diamond_count"));
            Assert.False(Global.gApp.gSystemMgr.gPiggyBankMgr.IsActive());
            Assert.True(game.RunUntil(() => !GameRun.PanelOpen("NMainUi(Clone)/m_PiggyBank"), 5));
        }
    

        [Fact]
        public void TheFirstChargeGiftComesOnlyWithItsPaidPurchaseOnceAndOffersItsUpgradeOnTheNextStart()
        {
            const int EquipTicket = 7004;
            string dir = GameRun.PlayedOnce();
            double diamonds, tickets;
            using (var game = GameRun.OpenMainPanel(dir))
            {
                GameRun.Click("SignInUI(Clone)/m_CloseBtn");
                var gifts = Global.gApp.gSystemMgr.gFirstChargeGiftMgr;
                Assert.Equal("First top-up gift", GameRun.TextAt("NMainUi(Clone)/m_FirstChargeGiftTip"));
                Assert.False(GameRun.PanelOpen("NMainUi(Clone)/m_FirstChargeUpgradeGift"));
                GameRun.Click("NMainUi(Clone)/m_FirstChargeGift");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("FirstChargeGiftUI(Clone)"), 5));
                Assert.Equal("First top-up gift", GameRun.TextAt("FirstChargeGiftUI(Clone)/m_nameTxt"));
                diamonds = Items.GetItemCount(Diamond);
                tickets = Items.GetItemCount(EquipTicket);

                // No store: the purchase fails and nothing comes.
                GameRun.Click("FirstChargeGiftUI(Clone)/m_payBtn");
                Assert.True(game.RunUntil(() => Start.Boot.Screen().Contains("Purchase failed"), 5));
                game.Run(0.3);
                Assert.False(gifts.IsCharged());
                Assert.Equal(diamonds, Items.GetItemCount(Diamond));
                Assert.Equal(tickets, Items.GetItemCount(EquipTicket));

                // Paid: the gift's 200 diamonds and 2 equipment tickets come, shown on the reward panel.
                GameRun.Paid(() =>
                {
                    GameRun.Click("FirstChargeGiftUI(Clone)/m_payBtn");
                    Assert.True(game.RunUntil(() => gifts.IsCharged() && GameRun.PanelOpen("CommonGetItemUI(Clone)"), 5));
                });
                diamonds += 200;
                tickets += 2;
                Assert.Equal(diamonds, Items.GetItemCount(Diamond));
                Assert.Equal(tickets, Items.GetItemCount(EquipTicket));
                Assert.True(game.RunUntil(() => !GameRun.PanelOpen("FirstChargeGiftUI(Clone)"), 5));

                // Once: no gift is left to offer and the main panel's entry is gone.
                Assert.Equal(0, gifts.GetCurGiftId());
                Assert.False(gifts.CheckIsExistGift());
                Assert.True(game.RunUntil(() => !GameRun.PanelOpen("NMainUi(Clone)/m_FirstChargeGift"), 5));
            }

            // The next start: the charge is saved, and the upgrade gift (DYFF_TriggerGiftPack 2001)
            // is offered for a day; bought, its 500 diamonds and 5 tickets come, and the offer ends.
            using (var again = new GameRun(dir))
            {
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("NMainUi(Clone)/m_FirstChargeUpgradeGift") && GameRun.PanelOpen("CommonUI(Clone)"), 30));
                Assert.True(Global.gApp.gSystemMgr.gFirstChargeGiftMgr.IsCharged());
                Assert.False(GameRun.PanelOpen("NMainUi(Clone)/m_FirstChargeGift"));
                Assert.Equal(diamonds, Items.GetItemCount(Diamond));
                GameRun.Click("NMainUi(Clone)/m_FirstChargeUpgradeGift");
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("FirstChargeUpgradeGiftUI(Clone)/m_payBtn"), 5));
                GameRun.Paid(() =>
                {
                    GameRun.Click("FirstChargeUpgradeGiftUI(Clone)/m_payBtn");
                    Assert.True(again.RunUntil(() => !GameRun.PanelOpen("FirstChargeUpgradeGiftUI(Clone)"), 5));
                });
                Assert.Equal(diamonds + 500, Items.GetItemCount(Diamond));
                Assert.Equal(tickets + 5, Items.GetItemCount(EquipTicket));
                Assert.False(Global.gApp.gSystemMgr.gTriggerGiftPackMgr.IsFirstChargeTriggerGiftData());
                Assert.True(again.RunUntil(() => !GameRun.PanelOpen("NMainUi(Clone)/m_FirstChargeUpgradeGift"), 5));
            }
        }

        static DailyPackUI_pack Pack(int id) =>
            System.Linq.Enumerable.Single(Object.FindObjectsOfType<DailyPackUI_pack>(),
                p => p.gameObject.activeInHierarchy && p.DailyPackItem?.id == id);

        [Fact]
        public void TheDailyFreePackIsClaimedOnceADay()
        {
            const int EquipTicket = 7004;
            using var game = GameRun.BootToMainPanel();
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            Assert.True(GameRun.PanelOpen("NMainUi(Clone)/m_img_dailyPackRP"));
            GameRun.Click("NMainUi(Clone)/m_dailyPack");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("DailyPackUI(Clone)"), 5));
            var free = Pack(1);
            Assert.Equal("Daily free pack", free.txt_packTitle.text.text);
            Assert.Equal("Left: 1", free.txt_limit.text.text);
            Assert.False(Pack(2).btn_freePack.gameObject.activeSelf);
            double diamonds = Items.GetItemCount(Diamond), tickets = Items.GetItemCount(EquipTicket);

            // Today's free pack: its 20 diamonds and an equipment ticket, then it shows done.
            Assert.True(ClickDispatcher.Click(free.btn_freePack.gameObject));
            Assert.Equal(diamonds + 20, Items.GetItemCount(Diamond));
            Assert.Equal(tickets + 1, Items.GetItemCount(EquipTicket));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CommonGetItemUI(Clone)"), 5));
            Assert.True(free.img_done.gameObject.activeSelf);
            Assert.False(free.priceNode.gameObject.activeInHierarchy);
            Assert.Equal("Left: 0", free.txt_limit.text.text);
            Assert.False(Global.gApp.gSystemMgr.gDailyPackMgr.HasRedTips());

            // Gone for today: a second tap only tells so, and nothing more comes.
            ClickDispatcher.Click(free.btn_freePack.gameObject);
            Assert.True(game.RunUntil(() => Start.Boot.Screen().Contains("No more today"), 5));
            Assert.Equal(diamonds + 20, Items.GetItemCount(Diamond));

            // The next day (the app regains focus after midnight): the pack is back and comes again.
            var days = Global.gApp.gSystemMgr.gDayFreshMgr;
            days.GetLocalData().LastFreshTime = DateTimeUtil.GetMills(System.DateTime.Now.AddDays(-1));
            days.OnApplicationFocus(true);
            Assert.True(game.RunUntil(() => free.btn_freePack.gameObject.activeInHierarchy, 5));
            Assert.Equal("Left: 1", free.txt_limit.text.text);
            Assert.True(ClickDispatcher.Click(free.btn_freePack.gameObject));
            Assert.Equal(diamonds + 40, Items.GetItemCount(Diamond));
            Assert.Equal(tickets + 2, Items.GetItemCount(EquipTicket));
        }

        [Fact]
        public void TheWeaponOfferStaysUnpaidAndItsPaidPurchaseGivesASecondWeaponToSwitchTo()
        {
            const int Blaster = 11002;
            using var game = new GameRun();
            var weapons = Global.gApp.gSystemMgr.gWeaponMgr;
            // The first pass won opens the offer (DYUnlockSystem 920): three days to buy it,
            // counted down on the main panel.
            ChallengeTests.LeaveTheFirstPassWon(game);
            Assert.True(game.RunUntil(() => GameRun.TextAt("NMainUi(Clone)/m_WeaponPaytime") == "2 d 23 h", 5));
            GameRun.Click("NMainUi(Clone)/m_WeaponPay");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("WeaponPayUI(Clone)"), 5));
            Assert.Equal("Blaster", GameRun.TextAt("WeaponPayUI(Clone)/m_nameTxt"));
            Assert.Equal("$4.99", GameRun.TextAt("WeaponPayUI(Clone)/m_payText"));

            // No store: the purchase fails, no weapon comes and the offer stays.
            GameRun.Click("WeaponPayUI(Clone)/m_payBtn");
            Assert.True(game.RunUntil(() => Start.Boot.Screen().Contains("Purchase failed"), 5));
            game.Run(0.3);
            Assert.Null(weapons.GetItemById(Blaster));
            Assert.True(GameRun.PanelOpen("WeaponPayUI(Clone)"));

            // Paid: the Blaster comes with its reveal, the offer closes and leaves the main panel.
            GameRun.Paid(() =>
            {
                GameRun.Click("WeaponPayUI(Clone)/m_payBtn");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("GetNewWPUI(Clone)"), 5));
            });
            Assert.NotNull(weapons.GetItemById(Blaster));
            Assert.False(GameRun.PanelOpen("WeaponPayUI(Clone)"));
            Assert.True(game.RunUntil(() => !GameRun.PanelOpen("NMainUi(Clone)/m_WeaponPay"), 5));

            // The weapon panel: a tap unlocks the Blaster's card, its details equip it.
            game.OpenTab("m_weapon", "WeaponUI(Clone)");
            Assert.True(ClickDispatcher.Click(WeaponCard(Blaster).EquipBtn.gameObject));
            Assert.True(ClickDispatcher.Click(WeaponCard(Blaster).EquipBtn.gameObject));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("InfoWeaponUI(Clone)"), 5));
            GameRun.Click("InfoWeaponUI(Clone)/m_btn_equip");
            Assert.Equal(Blaster, weapons.GetEquipWeapon().Id);
            Assert.True(game.RunUntil(() => !GameRun.PanelOpen("InfoWeaponUI(Clone)"), 5));
        }
    }
}
