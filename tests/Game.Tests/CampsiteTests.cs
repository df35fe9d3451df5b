using MELVILIX;
using MELVILIX.DataMgr;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>The campsite, opened from the main panel's bottom menu: its resources and a building's upgrade.</summary>
    public class CampsiteTests
    {
        const int Wood = 4001, Iron = 4002, Diamond = 7002, MainHall = 1, Institute = 2;

        static DYCampsiteMgr Camp => Global.gApp.gSystemMgr.gCampsiteMgr;

        static void OpenCampsite(GameRun game)
        {
            GameRun.Click("CommonUI(Clone)/m_home/icon");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CampsiteUI(Clone)"), 5));
        }

        /// <summary>The resource panel: the wood the button names (free or an ad's), then a view of the iron ad.</summary>
        static void CollectResources(GameRun game, string woodButton)
        {
            GameRun.Click("CampsiteUI(Clone)/btn_resADs");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CampResUI(Clone)"), 5));
            Assert.Equal("Upgrading Main Hall needs Wood", GameRun.TextAt("CampResUI(Clone)/m_upgradeCondition"));
            GameRun.Click("CampResUI(Clone)/" + woodButton);
            Assert.True(game.RunUntil(() => Items.GetItemCount(Wood) == 100, 5));
            // The rewarded video plays to its end before the iron comes.
            GameRun.Click("CampResUI(Clone)/m_btn_ironAD");
            Assert.True(game.RunUntil(() => Items.GetItemCount(Iron) == 50, 5));
            GameRun.Click("CampResUI(Clone)/m_btn_Close");
        }

        /// <summary>The main hall's upgrade started from its own button: the panel lists the costs, the click pays them.</summary>
        static void StartMainHallUpgrade(GameRun game)
        {
            GameRun.Click("CampsiteUI(Clone)/node_zhuting/btn_upgrade");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CampUpgradeUI(Clone)"), 5));
            Assert.Equal("Main Hall", GameRun.TextAt("CampUpgradeUI(Clone)/m_TxtTitle"));
            Assert.Equal("30:00", GameRun.TextAt("CampUpgradeUI(Clone)/m_txt_time"));
            Assert.Equal("100/100", GameRun.TextAt("CampUpgradeUI(Clone)/m_itemNode(Clone)/m_txt_itemPro"));

            GameRun.Click("CampUpgradeUI(Clone)/m_BtnUpgrade");
            Assert.Equal(0, Items.GetItemCount(Wood));
            Assert.Equal(0, Items.GetItemCount(Iron));
            Assert.Equal(CampsiteBuildingState.Building, Camp.GetBuildingDataByTag(MainHall).State);
            Assert.True(game.RunUntil(() => !GameRun.PanelOpen("CampUpgradeUI(Clone)")
                && GameRun.PanelOpen("CampsiteUI(Clone)/node_zhuting/proNode/btn_finish"), 5));
        }

        [Fact]
        public void TheMainHallPaysItsResourcesAndReachesTheNextLevelAfterItsBuildTime()
        {
            string dir = GameRun.NewDataDir();
            using (var game = GameRun.BootToMainPanel(dir))
            {
                GameRun.Click("SignInUI(Clone)/m_CloseBtn");
                OpenCampsite(game);
                CollectResources(game, "m_btn_freeWood");
                Assert.Equal(0, Camp.GetFreeSurplusCount(Wood));
                StartMainHallUpgrade(game);
                Assert.Equal(0, Camp.GetBuildingDataByTag(MainHall).Lv);

                // The player leaves; the 30 minutes of the build pass before the next start.
                Camp.GetBuildingDataByTag(MainHall).StartTime -= 30 * DateTimeUtil.m_Minute_Mills;
                Camp.SaveLocalData();
                game.Run(0.2);
            }

            using (var again = new GameRun(dir))
            {
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("CommonUI(Clone)"), 30));
                var hall = Camp.GetBuildingDataByTag(MainHall);
                Assert.Equal(1, hall.Lv);
                Assert.Equal(CampsiteBuildingState.Normal, hall.State);
                // The lowest building is the next to upgrade.
                Assert.Equal(Camp.GetBuildingDataByTag(Institute), Camp.GetCurLvlUpBuildingDto());

                OpenCampsite(again);
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("CampUpgraderesultUI(Clone)"), 5));
                Assert.Equal("Main Hall upgraded", GameRun.TextAt("CampUpgraderesultUI(Clone)/m_title"));
                Assert.Equal("1", GameRun.TextAt("CampsiteUI(Clone)/node_zhuting/nameNode/img_nameBG/txt_buildingName/img_lvbg/txt_lvNum"));
                again.Run(0.2);
            }

            // Saved: the level and the seen result stay on a further start.
            using (var third = new GameRun(dir))
            {
                Assert.True(third.RunUntil(() => GameRun.PanelOpen("CommonUI(Clone)"), 30));
                Assert.Equal(1, Camp.GetBuildingDataByTag(MainHall).Lv);
                Assert.Equal(0, Camp.GetBuildingDataByTag(MainHall).IsNew);
            }
        }

        [Fact]
        public void DiamondsFinishTheUpgradeNowAndTheNextBuildingWaitsForItsCondition()
        {
            using var game = GameRun.BootToMainPanel();
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            OpenCampsite(game);
            CollectResources(game, "m_btn_woodAD");
            StartMainHallUpgrade(game);

            // Finishing now costs the whole minutes left (29 of 30) at one diamond each.
            double diamonds = Items.GetItemCount(Diamond);
            GameRun.Click("CampsiteUI(Clone)/node_zhuting/proNode/btn_finish");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CampUpgradeOver(Clone)"), 5));
            Assert.Equal("29", GameRun.TextAt("CampUpgradeOver(Clone)/m_OverPrice"));
            GameRun.Click("CampUpgradeOver(Clone)/m_BtnUpgrade");
            Assert.Equal(diamonds - 29, Items.GetItemCount(Diamond));
            Assert.Equal(1, Camp.GetBuildingDataByTag(MainHall).Lv);
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CampUpgraderesultUI(Clone)"), 5));

            // The institute's upgrade asks for the first stage cleared, which this player has not.
            GameRun.Click("CampsiteUI(Clone)/node_yanjiusuo/btn_upgrade");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("CampUpgradeUI(Clone)"), 5));
            Assert.Equal("Clear stage 1", GameRun.TextAt("CampUpgradeUI(Clone)/m_questNode(Clone)/m_txt_questName"));
            // Its perk now and with the change its level brings (DYCitiaoChange 1001: 0.12).
            Assert.Equal("Bullet damage +10%", GameRun.TextAt("CampUpgradeUI(Clone)/m_citiao_tips_Old"));
            Assert.Equal("Bullet damage +12%", GameRun.TextAt("CampUpgradeUI(Clone)/m_citiao_tips_New"));
            GameRun.Click("CampUpgradeUI(Clone)/m_BtnUpgrade");
            Assert.True(game.RunUntil(() => GameRun.TextAt("GameTipsUi(Clone)/m_txt_tips") == "Upgrade conditions not met", 5));
            Assert.Equal(CampsiteBuildingState.Normal, Camp.GetBuildingDataByTag(Institute).State);
            Assert.Equal(0, Camp.GetBuildingDataByTag(Institute).Lv);
        }
    }
}
