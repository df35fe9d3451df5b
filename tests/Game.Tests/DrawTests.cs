using System.Linq;
using MELVILIX;
using MELVILIX.DataMgr;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>
    /// The draws: the shop's weapon-chip draw, paid with chip tickets (7003); the hero draw's slot
    /// machine, paid with recruit tickets (7005), and the lottery event's ring, both opened from
    /// the main panel.
    /// </summary>
    public class DrawTests
    {
        const int Gold = 7001, ChipTicket = 7003, Chip = 2101, RecruitTicket = 7005, HeroShard = 7007;

        [Fact]
        public void ChipTicketsBoughtInTheDailyShopPayForAChipDrawWhoseChipsShowAndAreInTheBag()
        {
            using var game = GameRun.BootToMainPanel();
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            game.OpenTab("m_shop", "ShopUI(Clone)/m_Cntentnt/WeaponChipNode(Clone)");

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

            // The chips count toward the starting gun's next rank (DYWeaponRank 1: 20 chips), so
            // closing the rewards shows how far the draw took it.
            GameRun.Click("CommonGetItemUI(Clone)/m_CloseBtn");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("ShopDrawTips(Clone)"), 5));
            var progress = Assert.Single(Start.Boot.Find("ShopDrawTips(Clone)").GetComponentsInChildren<ShopDrawTips_chipsPro>(),
                p => p.name.EndsWith("(Clone)"));
            Assert.True(game.RunUntil(() => progress.txt_proNum.text.text == reward.num + "/20", 3));

            // The hero draw's day-1 quest "draw once in the shop" is now done.
            Assert.Equal(HeroDrawQuestState.CanGet, Global.gApp.gSystemMgr.gHeroDrawQuestMgr.GetState("1", "2"));
        }

        static ItemIconNode[] RewardTiles() =>
            Start.Boot.Find("CommonGetItemUI(Clone)").GetComponentsInChildren<ItemIconNode>()
                .Where(n => n.gameObject.activeInHierarchy).ToArray();

        /// <summary>One spin of the slot machine, through to the reward panel; returns what it showed.</summary>
        static (int item, double num)[] Spin(GameRun game)
        {
            GameRun.Click("HeroDrawUI(Clone)/m_SpinBtn");
            // Tiers 1 and 2 stop on a win and wait for the collect button; tier 3 goes straight on.
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("HeroDrawUI(Clone)/m_CollectBtn") || GameRun.PanelOpen("CommonGetItemUI(Clone)"), 5));
            if (!GameRun.PanelOpen("CommonGetItemUI(Clone)"))
                GameRun.Click("HeroDrawUI(Clone)/m_CollectBtn");
            Assert.True(GameRun.PanelOpen("CommonGetItemUI(Clone)"));
            var shown = RewardTiles()
                .Select(t => (int.Parse(t.ItemIcon.image.sprite.name.Substring("item_".Length)), double.Parse(t.ItemNum.text.text)))
                .ToArray();
            GameRun.Click("CommonGetItemUI(Clone)/m_CloseBtn");
            Assert.True(game.RunUntil(() => !GameRun.PanelOpen("CommonGetItemUI(Clone)"), 5));
            return shown;
        }

        static void OpenHeroDraw(GameRun game)
        {
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            GameRun.Click("NMainUi(Clone)/m_HeroDraw");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("HeroDrawUI(Clone)"), 5));
            game.Run(1); // the spin button wakes 0.9 s after the panel opens
        }

        [Fact]
        public void ARecruitTicketFromTheLoginQuestPaysForOneHeroDrawWhoseRewardsComeFromTheRows()
        {
            using var game = GameRun.BootToMainPanel();
            OpenHeroDraw(game);
            Assert.Equal("0", GameRun.TextAt("HeroDrawUI(Clone)/m_ItemsNum"));

            // The draw's quests: day 1's login quest is done and gives a recruit ticket.
            GameRun.Click("HeroDrawUI(Clone)/m_btn_quests");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("HeroDrawQuestUI(Clone)"), 5));
            var quest = UnityEngine.Object.FindObjectsOfType<HeroDrawQuestUI_QuestUI>()
                .Single(q => q.gameObject.activeInHierarchy && q.QuestInfoTxt.text.text == "Log in on 1 day(s)");
            Assert.True(ClickDispatcher.Click(quest.BtnCollect.gameObject));
            Assert.Equal(1, Items.GetItemCount(RecruitTicket));
            Assert.False(quest.BtnCollect.gameObject.activeInHierarchy);
            GameRun.Click("CommonGetItemUI(Clone)/m_CloseBtn");
            GameRun.Click("HeroDrawQuestUI(Clone)/m_BtnC");
            Assert.True(game.RunUntil(() => !GameRun.PanelOpen("HeroDrawQuestUI(Clone)"), 5));
            Assert.Equal("1", GameRun.TextAt("HeroDrawUI(Clone)/m_ItemsNum"));
            int[] ids = { Gold, DYSpecialItemIdConstVal.Diamond, DYSpecialItemIdConstVal.EquipTickets, RecruitTicket, HeroShard };
            var before = ids.ToDictionary(id => id, id => Items.GetItemCount(id));

            var shown = Spin(game);

            var draw = Global.gApp.gSystemMgr.gHeroDrawMgr;
            Assert.Equal(1, draw.GetTotalLotteryCount(HeroDrawIndex.OneHero));
            // A first draw rolls tier 2 or 3: two or three rewards, each one of the rows' prizes
            // (gold scaled by the pass reached, the first pass's scale being 1) times the tier's ratio.
            Assert.InRange(shown.Length, 2, 3);
            var rows = Global.gApp.gGameData.HeroDraw_Rewards.items;
            int[] ratio = draw.LotteryRewardRatio1;
            foreach (var (item, num) in shown)
                Assert.Contains(rows, r => new[] { r.prize1, r.prize2, r.prize3 }.Select((p, i) => (p, i))
                    .Any(x => x.p[0] == item && x.p[1] * ratio[x.i] == num));
            // The bag holds exactly what was shown, less the ticket paid.
            foreach (int id in ids)
                Assert.Equal(before[id] + shown.Where(s => s.item == id).Sum(s => s.num) - (id == RecruitTicket ? 1 : 0), Items.GetItemCount(id));
            Assert.Equal(Items.GetItemCount(RecruitTicket).ToString(), GameRun.TextAt("HeroDrawUI(Clone)/m_ItemsNum"));
        }

        [Fact]
        public void TheTenPackOfTicketsPaysForTenDrawsAndTheTenthIsTheFloorDrawOfTheHeroShards()
        {
            using var game = GameRun.BootToMainPanel();
            OpenHeroDraw(game);
            var draw = Global.gApp.gSystemMgr.gHeroDrawMgr;

            // The panel's ticket shop: the ten-pack (pay id 21002) gives 10 tickets and config
            // 1060's one more, once the store answers paid (only this test's word makes it so).
            GameRun.Click("HeroDrawUI(Clone)/m_ShopBtn");
            GameRun.Paid(() =>
            {
                GameRun.Click("HeroDrawUI(Clone)/m_ShopBuy2Btn");
                Assert.True(game.RunUntil(() => Items.GetItemCount(RecruitTicket) > 0, 5));
            });
            Assert.Equal(10 + draw.RobotLotteryExtraReward, Items.GetItemCount(RecruitTicket));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CommonGetItemUI(Clone)"), 5));
            GameRun.Click("CommonGetItemUI(Clone)/m_CloseBtn");
            GameRun.Click("HeroDrawUI(Clone)/m_RobotLotteryShopClose");
            Assert.True(game.RunUntil(() => !GameRun.PanelOpen("CommonGetItemUI(Clone)") && !GameRun.PanelOpen("HeroDrawUI(Clone)/m_ShopUI"), 5));

            // DYHeroDraw_count: up to ten draws done, the row of count 10 rolls tier 2 (two rewards)
            // or tier 3 (three), never tier 1 (one).
            for (int i = 0; i < 9; i++)
                Assert.InRange(Spin(game).Length, 2, 3);
            Assert.Equal(9, draw.GetTotalLotteryCount(HeroDrawIndex.OneHero));
            double shards = Items.GetItemCount(HeroShard);
            Assert.False(GameRun.PanelOpen("HeroDrawUI(Clone)/m_skipAni"));

            // Config 1061 "10,1,1001": the tenth draw is tier 1 of reward 1001 alone.
            var shown = Spin(game);
            var row = Global.gApp.gGameData.HeroDraw_Rewards.Get(1001);
            Assert.Equal(new[] { (HeroShard, (double)row.prize1[1] * draw.LotteryRewardRatio1[0]) }, shown);
            Assert.Equal(shards + row.prize1[1] * draw.LotteryRewardRatio1[0], Items.GetItemCount(HeroShard));
            // After ten draws the panel offers to skip the reels.
            Assert.True(GameRun.PanelOpen("HeroDrawUI(Clone)/m_skipAni"));

            // 100 more shards (as a gift gives them): after the next draw, their exchange reveals the hero.
            Items.AddItem(DYItemDTO.GetItemDto(HeroShard, 100, DYBehaviorTypeConstVal.GiftCode));
            Spin(game);
            GameRun.Click("HeroDrawUI(Clone)/m_RobotConvertBtn");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("GetNewHeroUI(Clone)"), 5));
            Assert.Equal("Ranger", GameRun.TextAt("GetNewHeroUI(Clone)/m_txt_heroName"));
        }

        [Fact]
        public void TwoHeroDrawsInTheSameSecondRollTheirOwnRewards()
        {
            using var game = GameRun.BootToMainPanel();
            var draw = Global.gApp.gSystemMgr.gHeroDrawMgr;
            Items.AddItem(DYItemDTO.GetItemDto(RecruitTicket, 2, DYBehaviorTypeConstVal.GiftCode));
            // Both draws fall within one clock second; the game's generator (seeded 1) sets them apart.
            UnityEngine.Random.InitState(1);
            var first = new System.Collections.Generic.Dictionary<int, int>();
            var second = new System.Collections.Generic.Dictionary<int, int>();
            Assert.True(draw.DrawHero(out _, out _, HeroDrawIndex.OneHero, first));
            Assert.True(draw.DrawHero(out _, out _, HeroDrawIndex.OneHero, second));
            Assert.NotEqual(first, second);
        }

        [Fact]
        public void TheLotteryEventsFreeFirstRoundDrawsOneSlotOfTheRingAndGrantsItsReward()
        {
            using var game = GameRun.BootToMainPanel();
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            GameRun.Click("NMainUi(Clone)/m_LotteryEvent");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("LotteryEventUI(Clone)"), 5));
            var lottery = Global.gApp.gSystemMgr.gLotteryDataMgr;
            var slots = Global.gApp.gGameData.Lottery_content.items;
            var before = slots.Select(c => c.reward[0]).Distinct().ToDictionary(id => id, id => Items.GetItemCount(id));
            // Each slot of the ring shows its reward's count.
            Assert.Equal(slots[0].reward[1].ToString(), GameRun.TextAt("LotteryEventUI(Clone)/m_lotteryNode/reward0/img_reward/txt_rewardNum"));

            // Round 1 of DYLottery_data has no pay id: the draw button draws at once, unpaid.
            GameRun.Click("LotteryEventUI(Clone)/m_btn_draw");
            Assert.Equal(1, lottery.GetDrawCount());
            var won = lottery.CurLottery_contentItem;
            Assert.Contains(won, slots);
            Assert.True(lottery.HasDraw(won.id));
            double count = DYDropMgr.DropGoldCount(won.reward[0], won.reward[1]);
            foreach (var id in before.Keys)
                Assert.Equal(before[id] + (id == won.reward[0] ? count : 0), Items.GetItemCount(id));

            // The ring spins, slows and stops on the slot won; then the reward panel shows it.
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CommonGetItemUI(Clone)"), 30));
            var tile = Assert.Single(RewardTiles());
            Assert.Equal("item_" + won.reward[0], tile.ItemIcon.image.sprite.name);
            Assert.Equal(count.ToString(), tile.ItemNum.text.text);

            // The next round is a purchase: the button now offers it at its pay row's product.
            GameRun.Click("CommonGetItemUI(Clone)/m_CloseBtn");
            game.Run(2);
            Assert.Equal(Global.gApp.gGameData.Lottery_data.items[1].purchaseID, lottery.GetCurPayId());
            Assert.False(GameRun.PanelOpen("LotteryEventUI(Clone)/m_purchaseNode"));
            GameRun.Click("LotteryEventUI(Clone)/m_btn_draw");
            Assert.True(GameRun.PanelOpen("LotteryEventUI(Clone)/m_purchaseNode"));
            Assert.Equal(1, lottery.GetDrawCount());
        }
    }
}
