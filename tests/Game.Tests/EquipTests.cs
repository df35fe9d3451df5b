using System.Linq;
using MELVILIX;
using MELVILIX.DataMgr;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>The equipment panel, opened from the main panel's bottom menu: wear a piece, fuse it a rank up.</summary>
    public class EquipTests
    {
        const int Gloves = 12001; // DYItem 12001 -> DYEquip_Base 12001, slot 1, white (rank 1)
        const int PurpleGloves = 12002; // the same gloves dropped at purple (rank 4)
        const int GlovePlan = 13001; // DYEquip_Rank 4's cost item for slot 1

        static DYEquipmentMgr Equips => Global.gApp.gSystemMgr.gEquipMgr;
        static ItemIconNode Icon(UnityEngine.Component tile) => tile.GetComponentsInChildren<ItemIconNode>().First();
        static EquipmentFuseUI_EquipItem[] FuseTiles() => UnityEngine.Object.FindObjectsOfType<EquipmentFuseUI_EquipItem>()
            .Where(t => t.gameObject.activeInHierarchy).ToArray();

        static void ClickIcon(UnityEngine.Component tile) => Assert.True(ClickDispatcher.Click(Icon(tile).ItemBg.gameObject));
        static bool Worn(UnityEngine.Component tile) => Icon(tile).EquipNode.eq_apparel_flag.gameObject.activeSelf;

        [Fact]
        public void APieceIsWornFromThePanelAndFusedARankUpWithTwoCopies()
        {
            string dir = GameRun.NewDataDir();
            using (var game = GameRun.BootToMainPanel(dir))
            {
                GameRun.Click("SignInUI(Clone)/m_CloseBtn");
                // Three copies of the white gloves come in through the game's own item call (as a drop would).
                Global.gApp.gGameItemFactory.AddItem(DYItemDTO.GetItemDto(Gloves, 3, 1));
                Assert.Equal(3, Equips.GetEquipAll(1).Count);

                Assert.True(ClickDispatcher.Click(Start.Boot.Find("CommonUI(Clone)/m_skill/icon")));
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("EquipmentUI(Clone)"), 5));
                double atk0 = Attack;
                var rank1 = Global.gApp.gGameData.EquipRankData.Get(1);

                // A tile of the unworn list opens the detail popup; its button puts the piece on.
                ClickIcon(UnityEngine.Object.FindObjectsOfType<EquipmentUI_equip_item>().First(t => t.gameObject.activeInHierarchy));
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("EquipmentDetailUI(Clone)"), 5));
                Assert.Equal(rank1.weaponProperty.ToString(), GameRun.TextAt("EquipmentDetailUI(Clone)/m_equ_attr"));
                GameRun.Click("EquipmentDetailUI(Clone)/m_command/m_btn_goEquip");
                game.Run(0.2);
                Assert.False(GameRun.PanelOpen("EquipmentDetailUI(Clone)"));
                var worn = Equips.GetEquipByPos(1);
                Assert.NotNull(worn);
                Assert.Equal(RankId.White, worn.GetRank());
                // The piece's base attack (slot 1: the rank row's weapon column) joins the hero's attack.
                Assert.Equal(atk0 + rank1.weaponProperty, Attack);
                Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<EquipmentUI_equip_item>().Count(t => t.gameObject.activeInHierarchy));

                // Fuse: the worn piece is the target, the two other copies its cost (DYEquip_Rank 1: two of the same id).
                GameRun.Click("EquipmentUI(Clone)/m_btn_fuse");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("EquipmentFuseUI(Clone)"), 5));
                Assert.Equal(3, FuseTiles().Length);
                ClickIcon(FuseTiles().Single(Worn));
                Assert.Equal(worn.GetGuid(), UnityEngine.Object.FindObjectsOfType<EquipmentFuseUI>().Single().mEquipSelect.GetGuid());
                Assert.False(GameRun.PanelOpen("EquipmentFuseUI(Clone)/m_btn_fuse"));
                foreach (var tile in FuseTiles().Where(t => !Worn(t)).ToArray())
                    ClickIcon(tile);
                GameRun.Click("EquipmentFuseUI(Clone)/m_btn_fuse");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("EquipmentFuseResultUI(Clone)"), 5));

                // The result popup shows the piece's base attack before and after.
                Assert.Equal("Leather gloves", GameRun.TextAt("EquipmentFuseResultUI(Clone)/m_equipname"));
                Assert.Equal("20", GameRun.TextAt("EquipmentFuseResultUI(Clone)/m_txt_AtkOld"));
                Assert.Equal("40", GameRun.TextAt("EquipmentFuseResultUI(Clone)/m_txt_AtkNew"));

                // One green piece is left, still worn; the two copies are gone.
                var all = Equips.GetEquipAll();
                Assert.Single(all);
                Assert.Equal(RankId.Green, all[0].GetRank());
                Assert.True(all[0].IsWear());

                // Back on the equipment panel the hero's attack follows the new rank.
                GameRun.Click("EquipmentFuseResultUI(Clone)/Canvas1/TouchMask(Clone)");
                Assert.True(game.RunUntil(() => !GameRun.PanelOpen("EquipmentFuseResultUI(Clone)"), 5));
                GameRun.Click("EquipmentFuseUI(Clone)/m_btn_back");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("EquipmentUI(Clone)"), 5));
                double atk = atk0 + Global.gApp.gGameData.EquipRankData.Get(2).weaponProperty;
                Assert.Equal(atk, Attack);
                Assert.True(game.RunUntil(() => GameRun.TextAt("EquipmentUI(Clone)/m_atk_txt") == "Attack " + atk, 5));
                game.Run(0.2); // the managers write their saves on the next frames
            }

            // Saved: the next start wears the green gloves.
            using (var again = new GameRun(dir))
            {
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("CommonUI(Clone)")));
                var all = Equips.GetEquipAll();
                Assert.Single(all);
                Assert.Equal(RankId.Green, all[0].GetRank());
                Assert.Same(all[0], Equips.GetEquipByPos(1));
            }
        }

        [Fact]
        public void RankingDownGivesThePurplePieceAndAPlanThatPaysTheSameRankUpAgain()
        {
            using var game = GameRun.BootToMainPanel();
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            var items = Global.gApp.gGameItemFactory;
            items.AddItem(DYItemDTO.GetItemDto(PurpleGloves, 2, 1));
            // Each piece's item counts only its own copies: two purple gloves, no white ones.
            Assert.Equal(2, items.GetItemCount(PurpleGloves));
            Assert.Equal(0, items.GetItemCount(Gloves));
            Assert.True(ClickDispatcher.Click(Start.Boot.Find("CommonUI(Clone)/m_skill/icon")));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("EquipmentUI(Clone)"), 5));

            // Purple to purple+1 costs one purple piece of the same slot (DYEquip_Rank 4: [1, 4, 1]).
            GameRun.Click("EquipmentUI(Clone)/m_btn_fuse");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("EquipmentFuseUI(Clone)"), 5));
            ClickIcon(FuseTiles()[0]);
            ClickIcon(FuseTiles()[1]);
            GameRun.Click("EquipmentFuseUI(Clone)/m_btn_fuse");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("EquipmentFuseResultUI(Clone)"), 5));
            Assert.Equal("Leather gloves+1", GameRun.TextAt("EquipmentFuseResultUI(Clone)/m_equipname"));
            var piece = Equips.GetEquipAll().Single();
            Assert.Equal(RankId.Purple + 1, piece.GetRank());
            GameRun.Click("EquipmentFuseResultUI(Clone)/Canvas1/TouchMask(Clone)");
            GameRun.Click("EquipmentFuseUI(Clone)/m_btn_back");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("EquipmentUI(Clone)"), 5));

            // The piece's detail offers the rank down (above purple only); the dialog lists what comes back.
            ClickIcon(UnityEngine.Object.FindObjectsOfType<EquipmentUI_equip_item>().Single(t => t.gameObject.activeInHierarchy));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("EquipmentDetailUI(Clone)"), 5));
            GameRun.Click("EquipmentDetailUI(Clone)/m_btn_Downgrade");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("EquipmentRankDown(Clone)"), 5));
            var refunds = UnityEngine.Object.FindObjectsOfType<EquipmentRankDown_AwardItem>().Where(t => t.gameObject.activeInHierarchy)
                .Select(t => Icon(t).ItemIcon.image.sprite.name).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "item_12001", "item_13001" }, refunds);
            GameRun.Click("EquipmentRankDown(Clone)/m_btnDowngrade");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("EquipmentRankDownResultUI(Clone)"), 5));

            // Back: the gloves at purple and the slot-1 purple plan instead of the copy the rank-up ate.
            var back = Equips.GetEquipAll().Single();
            Assert.Equal(RankId.Purple, back.GetRank());
            Assert.Equal(1, items.GetItemCount(GlovePlan));
            Assert.True(Equips.AbleToFuse(back));

            // The plan pays the same rank-up: it is listed among the fuse tiles and fills the cost slot.
            GameRun.Click("EquipmentRankDownResultUI(Clone)/m_CloseBtn");
            GameRun.Click("EquipmentUI(Clone)/m_btn_fuse");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("EquipmentFuseUI(Clone)"), 5));
            Assert.Equal(2, FuseTiles().Length);
            ClickIcon(FuseTiles().Single(t => Icon(t).ItemIcon.image.sprite.name == "item_12001"));
            ClickIcon(FuseTiles().Single(t => Icon(t).ItemIcon.image.sprite.name == "item_13001"));
            GameRun.Click("EquipmentFuseUI(Clone)/m_btn_fuse");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("EquipmentFuseResultUI(Clone)"), 5));
            Assert.Equal(RankId.Purple + 1, Equips.GetEquipAll().Single().GetRank());
            Assert.Equal(0, items.GetItemCount(GlovePlan));
        }
    }
}
