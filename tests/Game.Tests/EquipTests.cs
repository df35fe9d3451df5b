using System;
using System.Linq;
using MELVILIX;
using MELVILIX.DataMgr;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The equipment panel, opened from the main panel's bottom menu: wear a piece, fuse it a rank up.</summary>
    public class EquipTests
    {
        const int Gloves = 12001; // DYItem 12001 -> DYEquip_Base 12001, slot 1, white (rank 1)

        static DYEquipmentMgr Equips => Global.gApp.gSystemMgr.gEquipMgr;
        static double Attack => Global.gApp.gSystemMgr.gPlayerAttrMgr.GetAttrValue(AttrType.Attack);

        static ItemIconNode Icon(UnityEngine.Component tile) => tile.GetComponentsInChildren<ItemIconNode>().First();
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
                GameRun.Click("EquipmentDetailUI(Clone)/m_btn_goEquip");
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
                EquipmentFuseUI_EquipItem[] Tiles() => UnityEngine.Object.FindObjectsOfType<EquipmentFuseUI_EquipItem>()
                    .Where(t => t.gameObject.activeInHierarchy).ToArray();
                Assert.Equal(3, Tiles().Length);
                ClickIcon(Tiles().Single(Worn));
                Assert.Equal(worn.GetGuid(), UnityEngine.Object.FindObjectsOfType<EquipmentFuseUI>().Single().mEquipSelect.GetGuid());
                Assert.False(GameRun.PanelOpen("EquipmentFuseUI(Clone)/m_btn_fuse"));
                foreach (var tile in Tiles().Where(t => !Worn(t)).ToArray())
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
    }
}
