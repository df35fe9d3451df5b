using System.Linq;
using MELVILIX;
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class ChallengeTests
    {
        readonly ITestOutputHelper m_Out;
        public ChallengeTests(ITestOutputHelper output) { m_Out = output; }

        /// <summary>The first start's battle, won when its time runs out, then back on the main panel.</summary>
        static void WinTheFirstPass(GameRun game)
        {
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("BattleControlGuid(Clone)"), 30));
            Input.Tap(new Vector2(360, 640));
            Assert.True(game.RunUntil(() =>
            {
                var close = Start.Boot.Find("BattleExpGuid(Clone)/m_CloseBtn");
                if (close != null) ClickDispatcher.Click(close);
                if (GameRun.PanelOpen("BattleBuffUI(Clone)/m_RootNode"))
                    ClickDispatcher.Click(Start.Boot.Find("BattleBuffUI(Clone)/m_Get"));
                return GameRun.PanelOpen("BattleWin(Clone)");
            }, 60));
            GameRun.Click("BattleWin(Clone)/m_Btn2");
            Assert.True(game.RunUntil(() => Global.gApp.CurBattleScene == null && GameRun.PanelOpen("NMainUi(Clone)"), 20));
        }

        [Fact]
        public void Explore()
        {
            using var game = new GameRun();
            WinTheFirstPass(game);
            game.Run(2);
            m_Out.WriteLine(Start.Boot.Screen());
            GameRun.Click("NMainUi(Clone)/m_BtnChallenge");
            game.Run(2);
            GameRun.Click("ChallengeUI(Clone)/m_ChapterView(Clone)/m_PassView(Clone)/m_ImageIcon");
            game.Run(1);
            m_Out.WriteLine("=====");
            m_Out.WriteLine(Start.Boot.Screen());
            GameRun.Click("ChallengeDetailUI(Clone)/m_BtnStart");
            bool done = game.RunUntil(() =>
            {
                var close = Start.Boot.Find("FightTryExpRobot(Clone)/m_Btn1");
                if (close != null) ClickDispatcher.Click(close);
                if (GameRun.PanelOpen("BattleBuffUI(Clone)/m_RootNode"))
                    ClickDispatcher.Click(Start.Boot.Find("BattleBuffUI(Clone)/m_Get"));
                return GameRun.PanelOpen("BattleWin(Clone)") || GameRun.PanelOpen("BattleLose(Clone)");
            }, 40);
            m_Out.WriteLine("done " + done + " " + Global.gApp.CurBattleScene?.Result + " " + Global.gApp.CurBattleScene?.PassInfo?.PassId);
            m_Out.WriteLine("=====");
            m_Out.WriteLine(Start.Boot.Screen());
        }
    }
}
