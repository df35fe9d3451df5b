using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using MELVILIX;
using MELVILIX.Data;
using Xunit;

namespace Game.Tests
{
    /// <summary>One boot to the first pass's battle, shared by the rule tests that need a running program.</summary>
    public sealed class FirstBattleBoot : IDisposable
    {
        public GameRun Game { get; }

        public FirstBattleBoot()
        {
            Game = new GameRun();
            Assert.True(Game.RunUntil(() => Global.gApp.CurBattleScene != null && GameRun.PanelOpen("BattleUI")));
        }

        public void Dispose() => Game.Dispose();
    }

    /// <summary>Rules the jobs rest on, in one program booted to the first battle: tables, items, mail,
    /// energy, saved numbers, panels, the season request.</summary>
    public class BootedRuleTests : IClassFixture<FirstBattleBoot>
    {
        readonly GameRun m_Game;

        public BootedRuleTests(FirstBattleBoot boot)
        {
            m_Game = boot.Game;
        }

        // ---- Tables: every table shares one binary-search Get over rows sorted by their key.

        [Fact]
        public void EveryLoadedTableFindsEachOfItsRowsByKeyAndAnAbsentKeyGivesNull()
        {
            GameDatas data = Global.gApp.gGameData;
            int tables = 0;
            foreach (var prop in typeof(GameDatas).GetProperties())
            {
                var get = prop.PropertyType.GetMethod("Get", new[] { typeof(int) });
                var itemsProp = prop.PropertyType.GetProperty("items");
                object table = get == null || itemsProp == null ? null : prop.GetValue(data);
                if (!(table != null && itemsProp.GetValue(table) is Array rows) || rows.Length == 0) continue;
                // The key is the row member the Get compares with its parameter (id, tag, ID).
                string keyName = get.GetParameters()[0].Name;
                var keyProp = rows.GetType().GetElementType().GetProperties()
                    .FirstOrDefault(p => p.PropertyType == typeof(int) && string.Equals(p.Name, keyName, StringComparison.OrdinalIgnoreCase));
                Assert.True(keyProp != null, prop.Name + ": no row key " + keyName);

                var keys = new HashSet<int>();
                foreach (object row in rows)
                {
                    int key = (int)keyProp.GetValue(row);
                    keys.Add(key);
                    // A row out of order (or a repeated key) is missed by the search: the rows must
                    // stay sorted ascending, as the tables' merges add them.
                    Assert.True(ReferenceEquals(row, get.Invoke(table, new object[] { key })), prop.Name + ": Get(" + key + ") misses its row");
                }
                int min = keys.Min(), max = keys.Max();
                Assert.Null(get.Invoke(table, new object[] { min - 1 }));
                Assert.Null(get.Invoke(table, new object[] { max + 1 }));
                int gap = Enumerable.Range(min, max - min + 1).FirstOrDefault(k => !keys.Contains(k), min - 1);
                Assert.Null(get.Invoke(table, new object[] { gap }));
                tables++;
            }
            Assert.True(tables >= 30, "only " + tables + " tables were checked");
        }

        // ---- Item factory: currencies are added and reduced by positive amounts only, never below zero.

        [Fact]
        public void TheItemFactoryAddsAndReducesCurrencyAndRefusesNonPositiveInsufficientAndUnknownItems()
        {
            var items = Global.gApp.gGameItemFactory;
            const int diamond = 7002;
            var changes = new List<double>();
            Callback<int, double> onChanged = (id, after) => { if (id == diamond) changes.Add(after); };
            Global.gApp.gMsgDispatcher.AddListener(MsgIds.DiamondChanged, onChanged);
            try
            {
                double start = items.GetItemCount(diamond);

                Assert.False(items.AddItem(DYItemDTO.GetItemDto(diamond, 0)));
                Assert.False(items.AddItem(DYItemDTO.GetItemDto(diamond, -5)));
                Assert.Equal(start, items.GetItemCount(diamond));

                var add = DYItemDTO.GetItemDto(diamond, 25);
                Assert.True(items.AddItem(add));
                Assert.Equal(start + 25, items.GetItemCount(diamond));
                Assert.Equal(start + 25, add.after);

                // More than is held, or a negative amount (which would add), is refused and changes nothing.
                Assert.False(items.ReduceItem(DYItemDTO.GetItemDto(diamond, start + 26)));
                Assert.False(items.ReduceItem(DYItemDTO.GetItemDto(diamond, -10)));
                Assert.Equal(start + 25, items.GetItemCount(diamond));

                // Exactly what is held may be spent; the DTO then reports a positive amount and 0 left.
                var spend = DYItemDTO.GetItemDto(diamond, start + 25);
                Assert.True(items.ReduceItem(spend));
                Assert.Equal(0, items.GetItemCount(diamond));
                Assert.Equal(start + 25, spend.num);
                Assert.Equal(0, spend.after);

                // Only the changes that happened were announced, each with the count after it.
                Assert.Equal(new[] { start + 25, 0d }, changes);

                // An id the item table lacks counts as zero and cannot be added or reduced.
                Assert.Equal(0, items.GetItemCount(424242));
                Assert.False(items.AddItem(DYItemDTO.GetItemDto(424242, 1)));
                Assert.False(items.CanReduceItem(DYItemDTO.GetItemDto(424242, 1)));

                // The change reaches the saved data on the next frame.
                int version = Global.gApp.gSystemMgr.gCommonItemMgr.GetLocalData().Version;
                Assert.True(items.AddItem(DYItemDTO.GetItemDto(diamond, start)));
                m_Game.RunUntil(() => true);
                Assert.Equal(version + 1, Global.gApp.gSystemMgr.gCommonItemMgr.GetLocalData().Version);
            }
            finally
            {
                Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.DiamondChanged, onChanged);
            }
        }

        // ---- Mail: each mail the game writes itself (a missed sign-in day) is kept; a reward is drawn once.

        [Fact]
        public void EachMailTheGameWritesIsKeptAndAMailsRewardIsDrawnOnce()
        {
            var mails = Global.gApp.gSystemMgr.gMailMgr;
            var items = Global.gApp.gGameItemFactory;
            var old = new HashSet<string>(mails.GetAllMails().Keys);
            mails.AddMailByLocal(new Dictionary<int, double> { { 7002, 30 } }, 1008, 1008);
            mails.AddMailByLocal(new Dictionary<int, double> { { 7002, 40 } }, 1008, 1008);
            var added = mails.GetAllMails().Where(m => !old.Contains(m.Key)).Select(m => m.Value).ToList();
            Assert.Equal(2, added.Count);

            double before = items.GetItemCount(7002);
            double reward = added[0].attachReward[0].rewardNum;
            Assert.NotNull(mails.OnGetReward(added[0]));
            Assert.Equal(before + reward, items.GetItemCount(7002));
            Assert.Null(mails.OnGetReward(added[0]));
            Assert.Equal(before + reward, items.GetItemCount(7002));
            Assert.False(mails.IsValid(added[0].mailUid.ToString()));
            Assert.True(mails.IsValid(added[1].mailUid.ToString()));
        }

        // ---- Energy (what entering a pass costs): spent only when there is enough, bought only with the diamonds for it.

        [Fact]
        public void EnergyIsSpentOnlyWhenThereIsEnoughAndIsBoughtOnlyWithTheDiamondsItCosts()
        {
            var power = Global.gApp.gSystemMgr.gPhysicalPowerMgr;
            var items = Global.gApp.gGameItemFactory;
            const int energy = 7006, diamond = 7002;
            double held = items.GetItemCount(energy);
            Assert.True(held > 0);
            Assert.False(power.ReducePhysicalPower((int)held + 1));
            Assert.Equal(held, items.GetItemCount(energy));
            Assert.True(power.ReducePhysicalPower((int)held));
            Assert.Equal(0, items.GetItemCount(energy));
            // Below the limit the refill countdown runs.
            Assert.True(Global.gApp.gSystemMgr.gTimeFreshMgr.GetLeftMillisecond(20010) > 0);

            // Without the diamonds a buy gives nothing and does not count (the price stays)...
            items.ReduceItem(DYItemDTO.GetItemDto(diamond, items.GetItemCount(diamond)));
            int price = power.GetDiamondBuyPhysicalPowerPrice();
            Assert.Null(power.AddPhysicalPower(power.DiamondBuyPhysicalPowerCount, 2));
            Assert.Equal(0, items.GetItemCount(energy));
            Assert.Equal(price, power.GetDiamondBuyPhysicalPowerPrice());
            // ...with them the price is taken and the energy given.
            Assert.True(items.AddItem(DYItemDTO.GetItemDto(diamond, price)));
            Assert.NotNull(power.AddPhysicalPower(power.DiamondBuyPhysicalPowerCount, 2));
            Assert.Equal(0, items.GetItemCount(diamond));
            Assert.Equal(power.DiamondBuyPhysicalPowerCount, items.GetItemCount(energy));
        }

        // ---- Numbers kept as text: read back the same on a device whose locale writes a decimal comma.

        [Fact]
        public void TheMusicVolumeReadsBackAsSetUnderADecimalCommaLocale()
        {
            var device = System.Globalization.CultureInfo.CurrentCulture;
            var comma = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            var audio = Global.gApp.gAudioSource;
            System.Globalization.CultureInfo.CurrentCulture = comma;
            try
            {
                audio.BGMVolum = 0.25f;
                // What the next start does: the saved volume is read back.
                audio.LoadData();
                Assert.Equal(0.25f, audio.BGMVolum);
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = device;
                audio.BGMVolum = 1f;
            }
        }

        [Fact]
        public void TheVibrationSwitchedOffIsReadBackOffAtTheNextStart()
        {
            var audio = Global.gApp.gAudioSource;
            // What the switch saved on an earlier start; the next start reads it back.
            UnityEngine.PlayerPrefs.SetInt("vibe_state", 0);
            try
            {
                audio.LoadData();
                Assert.Equal(0, audio.Vibe);
            }
            finally
            {
                audio.Vibe = 1;
            }
        }

        // ---- Panels: one open panel a name; the loading circle counts its callers.

        [Fact]
        public void APanelOpenedTwiceIsShownOnceAndClosingItTwiceLeavesNothing()
        {
            var ui = Global.gApp.gUiMgr;
            ui.OpenUI(DYUICfg.TimeErrorUI);
            var second = ui.OpenUI(DYUICfg.TimeErrorUI);
            m_Game.RunUntil(() => true);
            Assert.Same(second, ui.GetOpenPanelCompent(DYUICfg.TimeErrorUI));
            Assert.Single(UnityEngine.Object.FindObjectsOfType<TimeErrorUI>());

            ui.CloseUI(DYUICfg.TimeErrorUI);
            ui.CloseUI(DYUICfg.TimeErrorUI);
            m_Game.RunUntil(() => true);
            Assert.Null(ui.GetOpenPanelCompent(DYUICfg.TimeErrorUI));
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<TimeErrorUI>());

            // Two requests in flight keep the loading circle until both are over; an extra close
            // does not stop the next request from showing it.
            ui.OpenNetWorkingUI();
            ui.OpenNetWorkingUI();
            ui.CloseNetWorkingUI();
            Assert.NotNull(ui.GetOpenPanelCompent(DYUICfg.NetWorkingUI));
            ui.CloseNetWorkingUI();
            Assert.Null(ui.GetOpenPanelCompent(DYUICfg.NetWorkingUI));
            ui.CloseNetWorkingUI();
            ui.OpenNetWorkingUI();
            Assert.NotNull(ui.GetOpenPanelCompent(DYUICfg.NetWorkingUI));
            ui.CloseNetWorkingUI();
            Assert.Null(ui.GetOpenPanelCompent(DYUICfg.NetWorkingUI));
        }

        // ---- Season: a request the server never answers.

        [Fact]
        public void ASeasonRequestThatGetsNoAnswerReportsFailureKeepsTheSeasonAndClosesTheLoadingCircle()
        {
            var season = Global.gApp.gSystemMgr.gTowerPvpSeasonMgr;
            var ui = Global.gApp.gUiMgr;
            int before = season.GetSeason();
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + closedPort);
            try
            {
                bool? ok = null;
                Global.gApp.gGlobal.StartCoroutine(season.GetSeasonDataByServer(true, r => ok = r));
                Assert.NotNull(ui.GetOpenPanelCompent(DYUICfg.NetWorkingUI));
                Assert.True(m_Game.RunUntil(() => ok != null, 10));
                Assert.False(ok);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_SERVER", server);
            }
            Assert.Equal(before, season.GetSeason());
            Assert.Null(ui.GetOpenPanelCompent(DYUICfg.NetWorkingUI));
        }
    }

    /// <summary>Rules that need no booted program, or a launch of their own.</summary>
    public class RuleTests
    {
        // ---- Timers: a count of calls, or (0) until removed, as a wave's spawn timer is.

        [Fact]
        public void ATimerCallsBackItsCountOfTimesAndATimerOfZeroTimesUntilItIsRemoved()
        {
            var timers = new DYTimerMgr();
            var ends = new List<bool>();
            timers.AddTimer(0.5f, 3, (dt, end) => ends.Add(end));
            timers.DUpdate(0.4f);
            Assert.Empty(ends);
            // Two intervals pass in one frame: two calls.
            timers.DUpdate(0.7f);
            Assert.Equal(new[] { false, false }, ends);
            timers.DUpdate(1f);
            timers.DUpdate(1f);
            Assert.Equal(new[] { false, false, true }, ends);

            int spawns = 0;
            int id = 0;
            id = timers.AddTimer(0.5f, 0, (dt, end) =>
            {
                if (++spawns == 4) timers.ZMWave_RemoveTimer(id);
            });
            for (int i = 0; i < 10; i++) timers.DUpdate(0.5f);
            Assert.Equal(4, spawns);
        }

        // ---- Energy refill while away: a step at the countdown's end and one each period after.

        [Fact]
        public void BackAfterAPeriodAndAQuarterPastTheCountdownEnergyGetsTwoStepsAndTheRestOfThePeriodToWait()
        {
            string dir = GameRun.NewDataDir();
            const int energy = 7006;
            double spent;
            using (var first = new GameRun(dir))
            {
                Assert.True(first.RunUntil(() => Global.gApp.CurBattleScene != null && GameRun.PanelOpen("BattleUI")));
                var power = Global.gApp.gSystemMgr.gPhysicalPowerMgr;
                Assert.True(power.ReducePhysicalPower(10));
                spent = Global.gApp.gGameItemFactory.GetItemCount(energy);
                // The player leaves; the countdown (DYGeneralConfig 1080: 300 s a step) ends, and
                // the player is back 375 s after its end.
                double end = DateTimeUtil.GetMills(DateTime.Now) - 375_000;
                power.GetLocalData().SetTime(end);
                power.SaveLocalData();
                var timers = Global.gApp.gSystemMgr.gTimeFreshMgr;
                timers.GetLocalData().TimeFreshItems["20010"].EndTime = end;
                timers.SaveLocalData();
                first.Run(0.2); // the managers write their saves on the next frames
            }

            using var second = new GameRun(dir);
            Assert.True(second.RunUntil(() => Global.gApp.gGameItemFactory.GetItemCount(energy) != spent, 30));
            // The step due at the countdown's end and the one a period later; the next is due
            // 225 s on, 300 s less the 75 s of this period gone (less the seconds the start took).
            Assert.Equal(spent + 2, Global.gApp.gGameItemFactory.GetItemCount(energy));
            Assert.InRange(Global.gApp.gSystemMgr.gTimeFreshMgr.GetLeftMillisecond(20010), 150_000, 225_000);
        }

        // ---- Cloud save: at login each save is the newer of the local one and the cloud's.

        /// <summary>Waits for the game's own upload after login, so what a test stores next is not overwritten.</summary>
        static void WaitForTheGamesUpload(GameRun game)
        {
            bool asked = false, uploaded = false;
            Assert.True(game.RunUntil(() =>
            {
                if (!asked)
                {
                    asked = true;
                    Global.gApp.gSdkMgr.RomateDataSDKMgr.SendGetDataHeader("miscdyy", r => { asked = false; uploaded = r.Code == 0; });
                }
                return uploaded;
            }, 10));
        }

        /// <summary>Stores in the cloud, through the game's client, the local item save with the given
        /// diamonds, its record's version and its content's version that many above the local one.</summary>
        static int UploadItems(GameRun game, double diamonds, int recordAhead, int contentAhead)
        {
            var local = Global.gApp.gSystemMgr.gCommonItemMgr.GetLocalData();
            var items = JsonMapper.ToObject<DYCommonItemDTO>(JsonMapper.ToJson(local));
            items.SetItemCount(7002, diamonds);
            items.Version = local.Version + contentAhead;
            int? code = null;
            Global.gApp.gSdkMgr.RomateDataSDKMgr.UpdateData("commonitemdyy", JsonMapper.ToJson(items), local.Version + recordAhead, r => code = r.Code);
            Assert.True(game.RunUntil(() => code != null, 5));
            return code.Value;
        }

        [Fact]
        public void ACloudSaveWhoseContentIsOlderThanItsRecordFailsTheLoginUntilARetryFindsItMended()
        {
            string dir = GameRun.NewDataDir();
            int localVersion;
            using (var first = new GameRun(dir))
            {
                Assert.True(first.RunUntil(() => Global.gApp.CurBattleScene != null && GameRun.PanelOpen("BattleUI")));
                WaitForTheGamesUpload(first);
                localVersion = Global.gApp.gSystemMgr.gCommonItemMgr.GetLocalData().Version;
                Assert.Equal(0, UploadItems(first, 999, 100, 0));
            }

            using var second = new GameRun(dir);
            // The login tries three rounds, then says the sync failed and does not enter the game.
            Assert.True(second.RunUntil(() => GameRun.PanelOpen("SyncDataFailedUI(Clone)"), 30));
            second.Run(0.5);
            Assert.False(GameRun.PanelOpen("NMainUi(Clone)"));
            Assert.Null(Global.gApp.CurBattleScene);

            // Once the cloud holds a whole save, the popup's retry logs in with it.
            var sys = Global.gApp.gSystemMgr;
            int? code = null;
            var mended = JsonMapper.ToObject<DYCommonItemDTO>(JsonMapper.ToJson(sys.gCommonItemMgr.GetLocalData()));
            mended.SetItemCount(7002, 888);
            mended.Version = localVersion + 100;
            Global.gApp.gSdkMgr.RomateDataSDKMgr.UpdateData("commonitemdyy", JsonMapper.ToJson(mended), mended.Version, r => code = r.Code);
            Assert.True(second.RunUntil(() => code != null, 5));
            Assert.Equal(0, code);
            Assert.True(UnityEngine.UI.ClickDispatcher.Click(Start.Boot.Find("SyncDataFailedUI(Clone)/m_RetryBtn")));
            Assert.True(second.RunUntil(() => GameRun.PanelOpen("NMainUi(Clone)"), 20));
            Assert.Equal(888, Global.gApp.gGameItemFactory.GetItemCount(7002));
        }


        [Fact]
        public void AtLoginACloudSaveNewerThanTheLocalOneIsTakenAndAnOlderOneIsNot()
        {
            string dir = GameRun.NewDataDir();
            using (var first = new GameRun(dir))
            {
                // No cloud record yet (50001): the local save is used and the first start goes on.
                Assert.True(first.RunUntil(() => Global.gApp.CurBattleScene != null && GameRun.PanelOpen("BattleUI")));
                var sys = Global.gApp.gSystemMgr;
                WaitForTheGamesUpload(first);

                // Another device saved more diamonds since (a higher version)...
                Assert.Equal(0, UploadItems(first, 777, 100, 100));

                // ...and an older save, from before the first start, says it is still to come.
                var misc = JsonMapper.ToObject<DYMiscDTO>(JsonMapper.ToJson(sys.gMiscMgr.GetLocalData()));
                misc.MiscData.Remove(GameConstVal.FirstEnterGame);
                misc.Version--;
                int? code = null;
                com.zw.sdk.CpsStorageWrapper.Save_Profile(com.zw.sdk.CPSSDK.Instance, sys.gAccountMgr.GetDataUID(), string.Empty,
                    sys.gAccountMgr.GetRoleId(), "miscdyy", string.Empty, JsonMapper.ToJson(misc), false, misc.Version, r => code = r.Code);
                Assert.True(first.RunUntil(() => code != null, 5));
            }

            using var second = new GameRun(dir);
            Assert.True(second.RunUntil(() => GameRun.PanelOpen("NMainUi(Clone)")));
            Assert.Equal(777, Global.gApp.gGameItemFactory.GetItemCount(7002));
            Assert.Equal(1, Global.gApp.gSystemMgr.gMiscMgr.GetIntVal(GameConstVal.FirstEnterGame, 0));
            Assert.Null(Global.gApp.CurBattleScene);
        }
    }
}
