using MELVILIX;
using MELVILIX.ShockPlay;
using Xunit;

namespace Game.Tests
{
    /// <summary>The tower PvP run (the shock play) through its room group's chariot room and on.</summary>
    public class TowerRunTests
    {
        [Fact]
        public void ATowerRunGetsIntoTheChariotRoomsCarDrivesOnWithTheCameraOnItAndGetsOffInTheNextRoomTwice()
        {
            using var game = new GameRun();
            ChallengeTests.WinTheFirstPass(game);
            Start.Boot.Command("click NMainUi(Clone)/m_Btn_tdPvp");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("TDPvpRankUI(Clone)"), 10));
            Start.Boot.Command("click TDPvpRankUI(Clone)/m_Btn_play");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("BattleUI(Clone)/m_img_rules"), 10));
            Start.Boot.Command("click BattleUI(Clone)/m_img_rules/m_rulesClose");
            Start.Boot.Command("axis 0 1");
            try
            {
                // The player runs out of the first room into the chariot room (DYRoom 5) and gets
                // into its car: the panel turns to the car's score and progress.
                Assert.True(game.PlayTheBattle("BattleUI(Clone)/m_PvpNode/m_CarProgressNode", 10));
                var map = Global.gApp.CurBattleScene.ShockMapMgr;
                Assert.Equal(DYRoomPlayType.Chariot, map.GetCurPlayType());

                // The car drives on (25 a second), the distance with it, and the camera follows it.
                var camera = Global.gApp.gCamCompt.transform;
                (int distance, float cameraY) = (map.GetDistance(), camera.position.y);
                game.Run(1.5);
                Assert.True(map.GetDistance() > distance + 10);
                Assert.True(camera.position.y > cameraY + 10);
                Assert.Equal(map.GetDistance() + "m", GameRun.TextAt("BattleUI(Clone)/m_PvpNode/m_txt_carScore"));

                // The car enters the next room, where the hero gets off and runs on with the camera
                // on it again; the room before the car's, left behind, is freed.
                var hero = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
                Assert.True(game.RunUntil(() => !hero.IsInCarState(), 5));
                Assert.Equal(DYRoomPlayType.Normal, map.GetCurPlayType());
                Assert.Null(Start.Boot.Find("Room2/RoomData2(Clone)"));
                (distance, cameraY) = (map.GetDistance(), camera.position.y);
                game.Run(1);
                Assert.True(map.GetDistance() > distance + 3);
                Assert.True(camera.position.y > cameraY + 3);

                // The hero enters the room after it, the group's next lap builds that first room again,
                // and its chariot room the shared car, at rest: the hero gets into it, rides and gets off.
                Assert.True(game.PlayTheBattle("BattleUI(Clone)/m_PvpNode/m_CarProgressNode", 25));
                Assert.NotNull(Start.Boot.Find("Room2/RoomData2(Clone)"));
                Assert.True(game.RunUntil(() => !hero.IsInCarState(), 5));
                Assert.Equal(DYRoomPlayType.Normal, map.GetCurPlayType());
                Assert.True(game.PlayTheBattle("TDBattleSettlement(Clone)", 15));
                Assert.Equal(map.GetDistance() + "m", GameRun.TextAt("TDBattleSettlement(Clone)/m_distance"));
            }
            finally
            {
                Start.Boot.Command("axis 0 0");
            }
        }
    }
}
