using System.Linq;
using MELVILIX;
using MELVILIX.DataMgr;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>The robot tab of the role panel: a robot the player owns, its detail panel, combat slot and level.</summary>
    public class RobotTests
    {
        const int Gold = 7001, RobotId = 1007;

        static RobotInfo Robot => Global.gApp.gSystemMgr.gRobotMgr.GetRobot(RobotId);

        /// <summary>Grants the robot's item the way a reward does, then opens the role tab on the robot list.</summary>
        static void OwnRobotAndOpenTheList(GameRun game, bool showReward = false)
        {
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            int robotItem = Global.gApp.gGameData.PetDataN.Get(RobotId).sameItem;
            var reward = DYItemDTO.GetItemDto(robotItem, 1, DYBehaviorTypeConstVal.RobotBuy);
            Assert.True(Items.AddItem(reward));
            Assert.False(Robot.IsLocked());
            if (showReward)
            {
                // The reward popup reveals a new robot on its own screen first.
                (Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI).ShowReward(reward);
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("GetNewRobotUI(Clone)"), 5));
                Assert.Equal("Magnet Robot", GameRun.TextAt("GetNewRobotUI(Clone)/m_txt_robotName"));
                // A tap closes it once its two seconds are over; the reward popup comes back.
                Assert.True(game.RunUntil(() =>
                {
                    ClickDispatcher.Click(Start.Boot.Find("GetNewRobotUI(Clone)/Canvas1/TouchMask(Clone)"));
                    return !GameRun.PanelOpen("GetNewRobotUI(Clone)");
                }, 5));
                GameRun.Click("CommonGetItemUI(Clone)/m_CloseBtn");
                // The robot's tile flies to the menu; the menu takes clicks again when it lands.
                Assert.True(game.RunUntil(() => !GameRun.PanelOpen("CommonGetItemUI(Clone)") && !GameRun.PanelOpen("CommonGetItemAniUI(Clone)"), 5));
            }
            GameRun.Click("CommonUI(Clone)/m_skill/icon");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("EquipmentUI(Clone)/m_btn_robot"), 5));
            GameRun.Click("EquipmentUI(Clone)/m_btn_robot");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("EquipmentUI(Clone)/m_robot_view/m_petitem(Clone)"), 5));
        }

        static void OpenDetailFromTheList(GameRun game)
        {
            GameRun.Click("EquipmentUI(Clone)/m_robot_view/m_petitem(Clone)/m_icon_root/ItemIconNode(Clone)/m_ItemBg");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("RobotDetailUI(Clone)/m_PanelRoot/RobotLevelUp(Clone)"), 5));
        }

        [Fact]
        public void AnOwnedRobotGoesIntoTheCombatSlotAndLevelsUpForGold()
        {
            string dir = GameRun.NewDataDir();
            double gold;
            using (var game = GameRun.BootToMainPanel(dir))
            {
                OwnRobotAndOpenTheList(game, true);
                Assert.Equal("0/30", GameRun.TextAt("EquipmentUI(Clone)/m_robot_view/m_petitem(Clone)/m_shrednum"));
                OpenDetailFromTheList(game);
                // Rank 3 is plain blue: no stars after the name.
                Assert.Equal("Magnet Robot", GameRun.TextAt("RobotDetailUI(Clone)/m_PanelRoot/RobotLevelUp(Clone)/m_txt_itemName"));

                // Into battle: the attack robot takes the first attack slot and the panel closes.
                GameRun.Click("RobotDetailUI(Clone)/m_btn_fight");
                Assert.True(game.RunUntil(() => !GameRun.PanelOpen("RobotDetailUI(Clone)"), 5));
                Assert.Equal(0, Robot.GetSlotIndex());
                Assert.Equal(new[] { RobotId }, Global.gApp.gSystemMgr.gRobotMgr.GetCombatRobots().Select(r => r.GetRobotId()));
                Assert.True(GameRun.PanelOpen("EquipmentUI(Clone)/m_robot_view/m_petitem(Clone)/m_txt_inbattle"));

                // The slot opens the same panel; a level-up costs the gold of DYPetLevel's row for level 1.
                GameRun.Click("EquipmentUI(Clone)/m_robot_1_root/m_robot_icon(Clone)/m_robot_icon1");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("RobotDetailUI(Clone)/m_btn_takedown"), 5));
                double gold0 = Items.GetItemCount(Gold);
                var levels = Global.gApp.gGameData.PetLevel;
                GameRun.Click("RobotDetailUI(Clone)/m_btn_lvup");
                Assert.Equal(2, Robot.GetLevel());
                gold = gold0 - levels.Get(1).goldCost;
                Assert.Equal(gold, Items.GetItemCount(Gold));
                game.Run(0.2);
                string view = "RobotDetailUI(Clone)/m_PanelRoot/RobotLevelUp(Clone)/";
                Assert.Equal($"2/{Global.gApp.gGameData.PetRank.Get(Robot.GetRank()).LvLimit}", GameRun.TextAt(view + "m_property(Clone)/m_additionNew"));
                Assert.Equal($"{gold}/{levels.Get(2).goldCost}", GameRun.TextAt(view + "m_lvupitem/m_item(Clone)/m_itemNum"));
                game.Run(0.2); // the managers write their saves on the next frames
            }

            // Saved: the next start reads the level, the slot and the gold back, and the battle
            // started from the main panel takes the robot along with the hero.
            using (var again = new GameRun(dir))
            {
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("NMainUi(Clone)") && GameRun.PanelOpen("CommonUI(Clone)")));
                Assert.Equal(2, Robot.GetLevel());
                Assert.Equal(0, Robot.GetSlotIndex());
                Assert.Equal(gold, Items.GetItemCount(Gold));
                GameRun.Click("NMainUi(Clone)/m_StargGame");
                Assert.True(again.RunUntil(() => Global.gApp.CurBattleScene?.PlayerMgr?.PetMgr?.GetPet(RobotId) != null, 30));
                var pet = Global.gApp.CurBattleScene.PlayerMgr.PetMgr.GetPet(RobotId);
                // Its attack is level 2's row of DYPetLevel raised by its rank's rate, then by the battle level.
                var cfg = Global.gApp.gGameData.PetDataN.Get(RobotId);
                double atk = Global.gApp.gGameData.PetLevel.Get(2).petLevel1[0] * (1 + Global.gApp.gGameData.PetRank.Get(Robot.GetRank()).rankAtt1[0]);
                int battleLv = Global.gApp.CurBattleScene.PassInfo.GetCurLv();
                Assert.Equal(atk * (1 + cfg.petAtt * battleLv), pet.GetAtk(), 6);
            }
        }

        [Fact]
        public void RankUpTakesTheRankRowsShardsRaisesTheLevelCapAndIsRefusedWhenShort()
        {
            using var game = GameRun.BootToMainPanel();
            OwnRobotAndOpenTheList(game);
            int rank = Robot.GetRank(), shard = Robot.GetShredItemId();
            var ranks = Global.gApp.gGameData.PetRank;
            int cost = ranks.Get(rank).cost;
            Items.AddItem(DYItemDTO.GetItemDto(shard, cost - 1, DYBehaviorTypeConstVal.RobotBuy));
            OpenDetailFromTheList(game);
            var evolveTab = UnityEngine.Object.FindObjectsOfType<RobotDetailUI_tab_node>()
                .Single(t => t.gameObject.activeInHierarchy && t.tabName.text.text == "Evolve");
            Assert.True(ClickDispatcher.Click(evolveTab.gameObject));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("RobotDetailUI(Clone)/m_btn_rankup"), 5));

            // One shard short: nothing changes and the player is told.
            GameRun.Click("RobotDetailUI(Clone)/m_btn_rankup");
            Assert.Equal(rank, Robot.GetRank());
            Assert.Equal(cost - 1, Items.GetItemCount(shard));
            Assert.True(game.RunUntil(() => GameRun.TextAt("GameTipsUi(Clone)/m_txt_tips") == "Not enough materials", 2));

            // With the last shard the rank rises, the next rank's skill wakes and its row's cap applies.
            Items.AddItem(DYItemDTO.GetItemDto(shard, 1, DYBehaviorTypeConstVal.RobotBuy));
            GameRun.Click("RobotDetailUI(Clone)/m_btn_rankup");
            Assert.Equal(rank + 1, Robot.GetRank());
            Assert.Equal(0, Items.GetItemCount(shard));
            Assert.Equal(ranks.Get(rank + 1).LvLimit, Robot.GetLevelLimit());
            Assert.Contains(Robot.GetActiveSkills(), s => s.GetRank() == rank + 1);
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("RobotRankUpResultUI(Clone)"), 5));
        }

        [Fact]
        public void APlayerWithoutTheRobotIsLentTheTrialRobotOnceInTheSecondBattle()
        {
            using var game = GameRun.BootToMainPanel();
            var robots = Global.gApp.gSystemMgr.gRobotMgr;
            Assert.True(Robot.IsLocked());
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            GameRun.Click("NMainUi(Clone)/m_StargGame");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("FightTryExpRobot(Clone)/m_ADfreeBtn"), 30));
            Assert.True(Global.gApp.CurBattleScene.IsPausing());

            // The free trial: the robot fights in this battle only; the one trial is used up.
            GameRun.Click("FightTryExpRobot(Clone)/m_ADfreeBtn");
            Assert.True(game.RunUntil(() => Global.gApp.CurBattleScene.PlayerMgr.PetMgr.GetPet(RobotId) != null, 5));
            Assert.False(Global.gApp.CurBattleScene.IsPausing());
            Assert.True(Robot.IsLocked());
            Assert.False(robots.HasFreeTrialTimes());
            Assert.False(robots.IsPopFreeTrial());
        }

        [Fact]
        public void QuickLevelUpGoesAsFarAsTheGoldReachesAndAShortLevelUpOffersDiamonds()
        {
            using var game = GameRun.BootToMainPanel();
            OwnRobotAndOpenTheList(game);
            OpenDetailFromTheList(game);
            var levels = Global.gApp.gGameData.PetLevel;
            double gold = Items.GetItemCount(Gold);
            int level = 1;
            while (level < Robot.GetLevelLimit() && levels.Get(level).goldCost <= gold)
            {
                gold -= levels.Get(level).goldCost;
                level++;
            }
            Assert.True(level > 2 && level < Robot.GetLevelLimit());

            // Level by level while DYPetLevel's costs add up within the gold.
            GameRun.Click("RobotDetailUI(Clone)/m_btn_lvupFast");
            Assert.Equal(level, Robot.GetLevel());
            Assert.Equal(gold, Items.GetItemCount(Gold));

            // The next level costs more than is left: refused, the missing gold offered for diamonds.
            GameRun.Click("RobotDetailUI(Clone)/m_btn_lvup");
            Assert.Equal(level, Robot.GetLevel());
            Assert.Equal(gold, Items.GetItemCount(Gold));
            Assert.NotNull(Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CurrencyExchangeUI));
        }
    }
}
