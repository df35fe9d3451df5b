using System.Linq;
using MELVILIX;
using MELVILIX.DataMgr;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Growth: the weapon's rank-up with chips and the campsite's talents.</summary>
    public class GrowthTests
    {
        const int Chip = 2101;

        static PribeLorItemFactory Items => Global.gApp.gGameItemFactory;
        static DYWeaponMgr Weapons => Global.gApp.gSystemMgr.gWeaponMgr;

        static WeaponUI_WeaponItemUI OpenWeaponCard(GameRun game, int weaponId)
        {
            Assert.True(ClickDispatcher.Click(Start.Boot.Find("CommonUI(Clone)/m_weapon/icon")));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("WeaponUI(Clone)"), 5));
            return UnityEngine.Object.FindObjectsOfType<WeaponUI_WeaponItemUI>()
                .Single(c => c.gameObject.activeInHierarchy && c.WeaponItemDTO?.Id == weaponId);
        }

        static void SetChips(double count)
        {
            double have = Items.GetItemCount(Chip);
            if (have > count) Items.ReduceItem(DYItemDTO.GetItemDto(Chip, have - count, DYBehaviorTypeConstVal.Weapon_Quality_Lvl_Up));
            if (have < count) Items.AddItem(DYItemDTO.GetItemDto(Chip, count - have, DYBehaviorTypeConstVal.GiftCode));
        }

        [Fact]
        public void TheStarterGunRanksUpForItsChipsAndKeepsTheRank()
        {
            string dir = GameRun.NewDataDir();
            int weaponId;
            using (var game = GameRun.BootToMainPanel(dir))
            {
                var weapon = Weapons.GetEquipWeapon();
                weaponId = weapon.Id;
                var cfg = Global.gApp.gGameData.WeaponData.Get(weaponId);
                Assert.Equal(1, weapon.GetQuality());
                double cost = Global.gApp.gGameData.WeaponRank.Get(1).itemCost[1];
                SetChips(cost + 5);
                var card = OpenWeaponCard(game, weaponId);

                // The rank-up window: level cap and attack now and after the step.
                Assert.True(ClickDispatcher.Click(card.RankUp.gameObject));
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("WeaponRankUPUI(Clone)"), 5));
                var rankUi = (WeaponRankUPUI)Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.WeaponRankUPUI);
                Assert.Equal(Weapons.GetWeaponMaxLvByQuality(2).ToString(), rankUi.txt_LevelCapNew.text.text);
                string atkNew = UiTools.FormateMoney(Weapons.GetWeaponAtk(cfg, 2, weapon.Lv));
                Assert.NotEqual(rankUi.txt_AtkOld.text.text, atkNew);
                Assert.Equal(atkNew, rankUi.txt_AtkNew.text.text);

                // The step: its chips go, the rank rises, the result window opens.
                Assert.True(ClickDispatcher.Click(rankUi.btn_RankUp.gameObject));
                Assert.Equal(2, Weapons.GetItemById(weaponId).GetQuality());
                Assert.Equal(5, Items.GetItemCount(Chip));
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("WeaponRankUpResultUI(Clone)"), 5));
                Assert.Equal(Weapons.GetWeaponAtk(cfg, 2, weapon.Lv), Weapons.GetWeaponAndQuaAtk(Weapons.GetItemById(weaponId)));
                Global.gApp.gUiMgr.CloseUI(DYUICfg.WeaponRankUpResultUI);

                // The weapon's info lists what the blue rank brings, from the attribute table,
                // greyed while the gun is below it.
                Assert.True(ClickDispatcher.Click(card.EquipBtn.gameObject));
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("InfoWeaponUI(Clone)"), 5));
                var info = (InfoWeaponUI)Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.InfoWeaponUI);
                var skill = info.skillNode1.rectTransform.Find("propertyup/txt_property").GetComponent<Text>();
                Assert.Equal("Attack +10%", skill.text);
                Assert.Equal(DYColorUtil.SimpleGreyColor, skill.color);
                game.Run(0.2);
            }

            // Saved: the next start reads the rank and the chips back.
            using (var again = new GameRun(dir))
            {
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
            SetChips(cost - 1);
            var card = OpenWeaponCard(game, weapon.Id);
            Assert.True(ClickDispatcher.Click(card.RankUp.gameObject));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("WeaponRankUPUI(Clone)"), 5));
            var rankUi = (WeaponRankUPUI)Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.WeaponRankUPUI);

            Assert.True(ClickDispatcher.Click(rankUi.btn_RankUp.gameObject));
            Assert.Equal(1, Weapons.GetItemById(weapon.Id).GetQuality());
            Assert.Equal(cost - 1, Items.GetItemCount(Chip));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("ItemDescUI(Clone)"), 5));
        }
    }
}
