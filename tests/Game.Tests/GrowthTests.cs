/*
 * Drives the weapon rank-up and the campsite talents through their panels and checks the item
 * store and the managers behind them. SetItem forces exact counts taken from config rows (rank
 * cost, talent cost, level gold), so every assert can compare against known remainders. Two tests
 * boot a second GameRun on the same data folder to show the change was saved. The institute test
 * instead reads the perk changes that the battle scene takes in. Weapons and Camp are evaluated on
 * every access, so after a restart they reach whatever Global.gApp holds then.
 */
using System.Linq;
using MELVILIX;
using MELVILIX.DataMgr;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>Growth: the weapon's rank-up with chips and the campsite's talents.</summary>
    public class GrowthTests
    {
        const int Chip = 2101, MainHall = 1, Gloves = 12001, Gold = 7001;

        static DYWeaponMgr Weapons => Global.gApp.gSystemMgr.gWeaponMgr;
        static DYCampsiteMgr Camp => Global.gApp.gSystemMgr.gCampsiteMgr;

        [Fact]
        public void TheStarterGunRanksUpForItsChipsAndKeepsTheRank()
        {
            string dir = GameRun.NewDataDir();
            int weaponId;
            using (var game = GameRun.BootToMainPanel(dir))
            {
                // The weapon equipped at boot, which the test expects at quality 1.
                var weapon = Weapons.GetEquipWeapon();
                weaponId = weapon.Id;
                var cfg = Global.gApp.gGameData.WeaponData.Get(weaponId);
                Assert.Equal(1, weapon.GetQuality());
                // itemCost[1] of rank row 1 is the chip amount for the step from quality 1. The
                // test gives cost + 5, so exactly 5 remain afterwards; for a cost of 20, 25 are
                // given and 5 are left.
                double cost = Global.gApp.gGameData.WeaponRank.Get(1).itemCost[1];
                SetItem(Chip, cost + 5);
                game.OpenTab("m_weapon", "WeaponUI(Clone)");
                // WeaponCard is GameRun's lookup, reached through the static import; the same card
                // object is read again after the rank-up.
                var card = WeaponCard(weaponId);

                // The rank-up window: level cap and attack now and after the step.
                Assert.True(ClickDispatcher.Click(card.RankUp.gameObject));
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("WeaponRankUPUI(Clone)"), 5));
                // The new cap shown is the quality-2 cap, formatted with ToString as the label
                // shows it.
                Assert.Equal(Weapons.GetWeaponMaxLvByQuality(2).ToString(), TextAt("WeaponRankUPUI(Clone)/m_txt_LevelCapNew"));
                // The quality-2 attack at the current level, formatted the way the UI formats
                // money, so it compares as text.
                string atkNew = UiTools.FormateMoney(Weapons.GetWeaponAtk(cfg, 2, weapon.Lv));
                Assert.NotEqual(TextAt("WeaponRankUPUI(Clone)/m_txt_AtkOld"), atkNew);
                Assert.Equal(atkNew, TextAt("WeaponRankUPUI(Clone)/m_txt_AtkNew"));

                // The step: its chips go, the rank rises, the result window opens.
                Click("WeaponRankUPUI(Clone)/m_btn_RankUp");
                // The quality rises and the chips are taken on the click itself, with no waiting.
                Assert.Equal(2, Weapons.GetItemById(weaponId).GetQuality());
                Assert.Equal(5, Items.GetItemCount(Chip));
                // The card, refreshed as the chips go, shows the new rank's cap and attack.
                Assert.Equal("1/20", card.WeaponLvTxt.text.text);
                Assert.Equal(atkNew, card.Param1Txt.text.text);
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("WeaponRankUpResultUI(Clone)"), 5));
                // The stored item's combined attack equals the attack computed for quality 2 at
                // the current level.
                Assert.Equal(Weapons.GetWeaponAtk(cfg, 2, weapon.Lv), Weapons.GetWeaponAndQuaAtk(Weapons.GetItemById(weaponId)));
                // The result window is closed directly so the next clicks reach the weapon card.
                Global.gApp.gUiMgr.CloseUI(DYUICfg.WeaponRankUpResultUI);

                // Levelled with the card's button past the old cap of 10, for the rows' gold.
                int lv = Weapons.GetItemById(weaponId).Lv;
                // Gold is set to exactly the sum of goldCost over levels lv to 10: Range(lv, 11 -
                // lv) yields 1 to 10 when lv is 1. The gold reaching 0 below shows each step took
                // its own row's goldCost.
                SetItem(Gold, Enumerable.Range(lv, 11 - lv).Sum(l => Global.gApp.gGameData.WeaponLevel.Get(l).goldCost));
                // One click per level from lv to 10, which is 11 - lv clicks and ends at level 11.
                // That is above the quality-1 cap, which only the rank-up allows.
                for (int l = lv; l <= 10; l++) Assert.True(ClickDispatcher.Click(card.UpBtn.gameObject));
                Assert.Equal(11, Weapons.GetItemById(weaponId).Lv);
                Assert.Equal(0, Items.GetItemCount(Gold));
                Assert.Equal("11/20", card.WeaponLvTxt.text.text);

                // The weapon's info lists what the blue rank brings, from the attribute table,
                // greyed while the gun is below it.
                Assert.True(ClickDispatcher.Click(card.EquipBtn.gameObject));
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("InfoWeaponUI(Clone)"), 5));
                var info = (InfoWeaponUI)Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.InfoWeaponUI);
                // The first skill node's property text, found by its child path under the node.
                var skill = info.skillNode1.rectTransform.Find("propertyup/txt_property").GetComponent<Text>();
                Assert.Equal("Attack +10%", skill.text);
                Assert.Equal(DYColorUtil.SimpleGreyColor, skill.color);
                game.Run(0.2);
            }

            // Saved: the next start reads the rank and the chips back.
            using (var again = new GameRun(dir))
            {
                // The restart waits only for the top bar before reading the saved rank and chips.
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("CommonUI(Clone)")));
                Assert.Equal(2, Weapons.GetItemById(weaponId).GetQuality());
                Assert.Equal(5, Items.GetItemCount(Chip));
            }
        }

        [Fact]
        public void ShortOfChipsTheRankUpIsRefusedAndTheChipIsShown()
        {
            using var game = GameRun.BootToMainPanel();
            var weapon = Weapons.GetEquipWeapon();
            double cost = Global.gApp.gGameData.WeaponRank.Get(1).itemCost[1];
            // One chip short of the rank row's cost.
            SetItem(Chip, cost - 1);
            game.OpenTab("m_weapon", "WeaponUI(Clone)");
            Assert.True(ClickDispatcher.Click(WeaponCard(weapon.Id).RankUp.gameObject));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("WeaponRankUPUI(Clone)"), 5));

            Click("WeaponRankUPUI(Clone)/m_btn_RankUp");
            // The refused step leaves both the quality and the chip count untouched.
            Assert.Equal(1, Weapons.GetItemById(weapon.Id).GetQuality());
            Assert.Equal(cost - 1, Items.GetItemCount(Chip));
            // The refusal opens the item's description panel for the missing chip.
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("ItemDescUI(Clone)"), 5));
        }

        /// <summary>The campsite's talent panel, its talent node named by its text, and the node's tooltip.</summary>
        static CampSkillUI OpenTalentTips(GameRun game, string talentName)
        {
            GameRun.Click("CommonUI(Clone)/m_home/icon");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CampsiteUI(Clone)"), 5));
            GameRun.Click("CampsiteUI(Clone)/btn_campSkill");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CampSkillUI(Clone)"), 5));
            // The node is chosen by its shown text, so the talent name must appear on exactly one
            // active node or Single throws.
            var node = UnityEngine.Object.FindObjectsOfType<CampSkillUI_PassItem_skillNode>()
                .Single(n => n.gameObject.activeInHierarchy && n.txt_skillName.text.text == talentName);
            Assert.True(ClickDispatcher.Click(node.img_skillBG.gameObject));
            var ui = (CampSkillUI)Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CampSkillUI);
            // Clicking the node's background opens the tooltip, whose title repeats the name.
            Assert.True(ui.TalentTipsNode.gameObject.activeSelf);
            Assert.Equal(talentName, ui.txt_skillNameTitle.text.text);
            return ui;
        }

        /// <summary>
        /// Brings an item to exactly count by taking away or adding the difference, and does
        /// nothing when they are equal. For example, having 12 and asking for 8 reduces by 4. The
        /// behaviour-type constants are only the labels passed with each change.
        /// </summary>
        static void SetItem(int id, double count)
        {
            double have = Items.GetItemCount(id);
            if (have > count) Items.ReduceItem(DYItemDTO.GetItemDto(id, have - count, DYBehaviorTypeConstVal.CampsiteUnLockTalent));
            if (have < count) Items.AddItem(DYItemDTO.GetItemDto(id, count - have, DYBehaviorTypeConstVal.GiftCode));
        }

        [Fact]
        public void ACampsiteTalentIsLearnedForItsCoresAndRaisesTheEquipmentAttributes()
        {
            string dir = GameRun.NewDataDir();
            DYCampsiteTalentCfgItem talent;
            using (var game = GameRun.BootToMainPanel(dir))
            {
                GameRun.Click("SignInUI(Clone)/m_CloseBtn");
                // The main hall has been raised to level 1 (CampsiteTests plays that upgrade).
                Camp.GetBuildingDataByTag(MainHall).Lv = 1;
                // The first AttrExtern talent at level 1. Its item holds the core's id as a double
                // in [0], turned into an int by IDDoubleToInt, and the cost in [1].
                talent = Global.gApp.gGameData.CampsiteTalentCfg.items.First(t => t.type == DYCampsiteMgr.AttrExtern && t.level == 1);
                int core = EZMath.IDDoubleToInt(talent.item[0]);
                double cost = talent.item[1];
                // Three more cores than the cost, so 3 should remain once the talent is learned.
                SetItem(core, cost + 3);
                // A bonus of 1 means no equipment multiplier before any talent is learned.
                Assert.Equal(1f, Camp.GetEquipmentAttributeBonus());

                var ui = OpenTalentTips(game, "Gear mastery");
                Assert.Equal("Equipment attributes +5%", ui.txt_skillTips.text.text);
                // The price is shown as "X" followed by the cost; a cost of 10 reads "X10".
                Assert.Equal("X" + cost, ui.OverPrice.text.text);
                Assert.True(ui.btnNode.gameObject.activeSelf);

                // Learned: the cores go, the talent is kept, its bonus applies to equipment.
                Assert.True(ClickDispatcher.Click(ui.BtnUpgrade.gameObject));
                Assert.Equal(3, Items.GetItemCount(core));
                Assert.NotNull(Camp.GetCampsiteTalentById(talent.id));
                // The upgrade button node hides once the talent is learned.
                Assert.False(ui.btnNode.gameObject.activeSelf);
                // 1.05 is the multiplier behind the +5% in the tooltip.
                Assert.Equal(1.05f, Camp.GetEquipmentAttributeBonus());
                game.Run(0.2);
            }

            // Saved: the next start still knows the talent.
            using (var again = new GameRun(dir))
            {
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("CommonUI(Clone)") && GameRun.PanelOpen("NMainUi(Clone)")));
                Assert.NotNull(Camp.GetCampsiteTalentById(talent.id));

                // The bonus at work: a piece's detail names it, and worn the piece adds 5% more.
                Items.AddItem(DYItemDTO.GetItemDto(Gloves, 1, 1));
                Assert.True(ClickDispatcher.Click(Start.Boot.Find("CommonUI(Clone)/m_skill/icon")));
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("EquipmentUI(Clone)"), 5));
                // The hero's attack before the piece is worn; Attack comes from GameRun through
                // the static import.
                double atk0 = Attack;
                var tile = UnityEngine.Object.FindObjectsOfType<EquipmentUI_equip_item>().First(t => t.gameObject.activeInHierarchy);
                // Clicks the icon background of the first active equipment tile to open its
                // detail.
                Assert.True(ClickDispatcher.Click(tile.GetComponentsInChildren<ItemIconNode>().First().ItemBg.gameObject));
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("EquipmentDetailUI(Clone)"), 5));
                Assert.Equal("Campsite talent: equipment attributes +5%", GameRun.TextAt("EquipmentDetailUI(Clone)/m_txt_skill"));
                Assert.True(GameRun.PanelOpen("EquipmentDetailUI(Clone)/m_att_campskill"));
                GameRun.Click("EquipmentDetailUI(Clone)/m_command/m_btn_goEquip");
                again.Run(0.2);
                // The piece's attack is row 1's weaponProperty, and wearing it should add that
                // times 1.05, compared to 3 decimals. A property of 50 should add 52.5.
                double piece = Global.gApp.gGameData.EquipRankData.Get(1).weaponProperty;
                Assert.Equal(atk0 + piece * 1.05, Attack, 3);
            }
        }

        [Fact]
        public void ShortOfCoresATalentIsNotLearnedAndTheGameSaysSo()
        {
            using var game = GameRun.BootToMainPanel();
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            Camp.GetBuildingDataByTag(MainHall).Lv = 1;
            // The first talent of type Exp, whatever its level.
            var talent = Global.gApp.gGameData.CampsiteTalentCfg.items.First(t => t.type == DYCampsiteMgr.Exp);
            int core = EZMath.IDDoubleToInt(talent.item[0]);
            // One core short of the talent's cost.
            SetItem(core, talent.item[1] - 1);

            var ui = OpenTalentTips(game, "Quick learner");
            Assert.True(ClickDispatcher.Click(ui.BtnUpgrade.gameObject));
            // The talent is not learned and the cores are not taken.
            Assert.Null(Camp.GetCampsiteTalentById(talent.id));
            Assert.Equal(talent.item[1] - 1, Items.GetItemCount(core));
            // Cores are not sold for diamonds (no exchange price): the game says what is short.
            Assert.True(game.RunUntil(() => Start.Boot.Screen().Contains("Not enough materials"), 5));
            // The upgrade button stays visible for a later try.
            Assert.True(ui.btnNode.gameObject.activeSelf);
        }

        [Fact]
        public void TheResearchInstitutesLevelRaisesAPerksBuffInTheNextBattle()
        {
            const int Institute = 2;
            using var game = GameRun.BootToMainPanel();
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            // The level-1 row of the institute; its citiao list names the perk changes, and the
            // first entry picks the perk checked here.
            var next = Camp.GetCurLvlUpBuildingCfgItem(Institute, 1);
            var perk = Global.gApp.gGameData.CitiaoDataN.Get(next.citiao[0]);

            // The institute has been built to level 1 (CampsiteTests plays a building's upgrade):
            // the next battle takes in the perk changes its level row names.
            Camp.GetBuildingDataByTag(Institute).Lv = 1;
            GameRun.Click("NMainUi(Clone)/m_StargGame");
            Assert.True(game.RunUntil(() => Global.gApp.CurBattleScene != null && GameRun.PanelOpen("BattleUI(Clone)"), 30));
            var battle = Global.gApp.CurBattleScene;
            // The battle holds exactly the row's list of perk changes.
            Assert.Equal(next.citiao, battle.TalentChangeCitiao);
            Assert.True(DYDataReplaceUtils.IsBattleUpCiTiao(perk.id));
            // The perk card says the changed value.
            Assert.Equal("Bullet damage +12%", DYDataReplaceUtils.GetReplaceTips(perk.citiaoDesc));

            // The perk's buff, as taking the perk adds it to the hero, carries the changed value.
            var change = Global.gApp.gGameData.CiTiaoChange.Get(perk.id);
            // change.pos[1] is parsed as the buff's id. The buff's own param differs from the
            // change's, so the matches below prove the change was applied.
            var buffItem = Global.gApp.gGameData.BuffDataN.Get(int.Parse(change.pos[1]));
            Assert.NotEqual(change.param, buffItem.param[0]);
            var hero = battle.PlayerMgr.HeroPlayer;
            // The buff is added directly, as taking the perk would add it to the hero.
            var buff = hero.BuffMgr.AddBuff(buffItem.id);
            Assert.Equal(change.param, buff.GetParam()[0]);
            // The value summed by buff type matches the changed param to 5 decimals.
            Assert.Equal(change.param, hero.BuffMgr.GetBuffVal(buffItem.type), 5);
        }
    }
}
