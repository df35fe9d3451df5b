using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using MELVILIX;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// The program booted in this process through the start program's own code (Start.Boot), on a
    /// data folder of its own, with frames run at 60 a second of real time as the start does.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        readonly GameServer.Server m_Server;
        public string DataDir { get; }
        /// <summary>The game-server stand-in this launch talks to.</summary>
        public GameServer.Server Server => m_Server;

        public GameRun(string dataDir = null, GameServer.ServerOptions serverOptions = null)
        {
            DataDir = dataDir ?? NewDataDir();
            EngineLoop.Reset();
            com.zw.sdk.CPSSDK.Reset();
            EngineLoop.DataDir = DataDir;
            // A launch: the game keeps its save folders, and the hot list's answer, in statics set once per process.
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
            typeof(MELVILIX.Skip.IoUtils).GetField("PersitentPath", flags).SetValue(null, Path.Combine(DataDir, "gad") + "/");
            typeof(MELVILIX.Skip.IoUtils).GetField("BundlePath", flags).SetValue(null, Path.Combine(DataDir, "bundle") + "/");
            Directory.CreateDirectory(Path.Combine(DataDir, "gad"));
            MainApp.MainUtils.MainHotList = new MainApp.MainHotList();
            Global.gApp = new App();
            m_Server = Start.Boot.StartServer(serverOptions);
            Start.Boot.BuildScene();
        }

        public static string NewDataDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Runs frames until the condition holds; false after the given seconds.</summary>
        public bool RunUntil(Func<bool> done, double seconds = 60)
        {
            var clock = Stopwatch.StartNew();
            long frames = 0;
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                long ahead = ++frames * 1000 / 60 - clock.ElapsedMilliseconds;
                if (ahead > 0) Thread.Sleep((int)ahead);
                Start.Boot.Frame();
                if (done()) return true;
            }
            return false;
        }

        public void Run(double seconds) => RunUntil(() => false, seconds);

        public static bool PanelOpen(string name) => Start.Boot.Find(name) != null;

        public static PribeLorItemFactory Items => Global.gApp.gGameItemFactory;
        public static double Attack => Global.gApp.gSystemMgr.gPlayerAttrMgr.GetAttrValue(MELVILIX.DataMgr.AttrType.Attack);

        /// <summary>A tap on a tab of the currency bar's menu, run until the panel shows.</summary>
        public void OpenTab(string tab, string panel)
        {
            Assert.True(UnityEngine.UI.ClickDispatcher.Click(Start.Boot.Find("CommonUI(Clone)/" + tab + "/icon")));
            Assert.True(RunUntil(() => PanelOpen(panel), 5));
        }

        /// <summary>The weapon panel's card of the weapon.</summary>
        public static WeaponUI_WeaponItemUI WeaponCard(int weaponId) =>
            System.Linq.Enumerable.Single(UnityEngine.Object.FindObjectsOfType<WeaponUI_WeaponItemUI>(),
                c => c.gameObject.activeInHierarchy && c.WeaponCfgItem.id == weaponId);

        /// <summary>Plays on until the panel opens: the player closes the robot trial offer and
        /// the exp tutorial by their buttons and, on a level up, takes the perk shown first.</summary>
        public bool PlayTheBattle(string panel, double seconds) => RunUntil(() =>
        {
            foreach (string close in new[] { "FightTryExpRobot(Clone)/m_Btn1", "BattleExpGuid(Clone)/m_CloseBtn" })
                if (Start.Boot.Find(close) is GameObject button) UnityEngine.UI.ClickDispatcher.Click(button);
            if (PanelOpen("BattleBuffUI(Clone)/m_RootNode"))
                UnityEngine.UI.ClickDispatcher.Click(Start.Boot.Find("BattleBuffUI(Clone)/m_Get"));
            return PanelOpen(panel);
        }, seconds);

        /// <summary>What the test itself pays for: the store answers paid only within it.</summary>
        public static void Paid(Action buy)
        {
            com.zw.sdk.CPSSDK_Payment.TestPurchasesSucceed = true;
            try { buy(); }
            finally { com.zw.sdk.CPSSDK_Payment.TestPurchasesSucceed = false; }
        }

        /// <summary>A data folder whose first start (the first pass's battle) is behind it.</summary>
        public static string PlayedOnce(string dir = null)
        {
            dir ??= NewDataDir();
            using (var first = new GameRun(dir))
                Assert.True(first.RunUntil(() => Global.gApp.CurBattleScene != null && PanelOpen("BattleUI(Clone)")));
            return dir;
        }

        /// <summary>A start on a played folder, run until the main panel and the sign-in popup are open.</summary>
        public static GameRun OpenMainPanel(string dir)
        {
            var game = new GameRun(dir);
            Assert.True(game.RunUntil(() => PanelOpen("NMainUi(Clone)") && PanelOpen("CommonUI(Clone)") && PanelOpen("SignInUI(Clone)"), 30));
            return game;
        }

        /// <summary>A second start on a fresh folder: the main panel with the first start's items.</summary>
        public static GameRun BootToMainPanel(string dir = null) => OpenMainPanel(PlayedOnce(dir));

        /// <summary>A player's click on the active object at the path.</summary>
        public static void Click(string path)
        {
            var go = Start.Boot.Find(path);
            Assert.True(go != null, "no active object at " + path);
            Assert.True(UnityEngine.UI.ClickDispatcher.Click(go), "nothing took the click on " + path);
        }

        /// <summary>A player's taps on a result panel's leave button until the panel closes: while the
        /// piggy bank shows what the battle saved, the first tap only turns to the result.</summary>
        public bool TapUntilClosed(string button, double seconds = 10)
        {
            string panel = button.Substring(0, button.IndexOf('/'));
            return RunUntil(() =>
            {
                if (PanelOpen(button)) Start.Boot.Command("click " + button);
                return !PanelOpen(panel);
            }, seconds);
        }

        public static string TextAt(string path) => Start.Boot.Find(path)?.GetComponent<UnityEngine.UI.Text>()?.text;

        public void Dispose()
        {
            EngineLoop.Reset();
            com.zw.sdk.CPSSDK.Reset();
            m_Server.Stop();
        }
    }
}

namespace Game.Tests
{
    /// <summary>The start program run as its own process, as README starts it.</summary>
    public static class StartProcess
    {
        /// <summary>Feeds the command lines to the start program on a data folder; returns what it printed.</summary>
        public static string Run(string dataDir, params string[] commands)
        {
            var psi = new ProcessStartInfo("dotnet", typeof(Start.Boot).Assembly.Location)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            psi.Environment["GAME_DATA_DIR"] = dataDir;
            using var process = Process.Start(psi);
            var output = process.StandardOutput.ReadToEndAsync();
            process.StandardError.ReadToEndAsync();
            foreach (string line in commands) process.StandardInput.WriteLine(line);
            process.StandardInput.Close();
            Assert.True(process.WaitForExit(120_000), "the start program did not quit");
            return output.Result;
        }
    }
}
