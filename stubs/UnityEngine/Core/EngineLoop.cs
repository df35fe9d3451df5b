// Stand-in for Unity's engine (UnityEngine): the frame loop that the engine would run. Called by the
// start program and by tests: Step(dt) runs one frame (Time, Start, FixedUpdate/physics, Update,
// coroutines, LateUpdate, renderer visibility, end-of-frame coroutines, deferred Destroy, then
// the plug-ins' tickers).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineLoop
    {
        sealed class PendingDestroy
        {
            public Object Target;
            public float Time;
        }

        static readonly List<PendingDestroy> s_Destroy = new List<PendingDestroy>();
        static float s_FixedAccumulator;
        static string s_AssetsDir;
        static string s_DataDir;

        /// <summary>Plug-in stand-ins (DOTween, Spine, movers) subscribe once; called once per frame, last.</summary>
        public static event Action Tickers;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Folder of the asset stand-in: env GAME_ASSETS_DIR, else the first folder named "assets"
        /// found walking up from the current directory, then from AppContext.BaseDirectory. Settable (tests).</summary>
        public static string AssetsDir
        {
            get
            {
                if (s_AssetsDir != null) return s_AssetsDir;
                string env = Environment.GetEnvironmentVariable("GAME_ASSETS_DIR");
                if (!string.IsNullOrEmpty(env)) return env;
                return FindUp(Directory.GetCurrentDirectory()) ?? FindUp(AppContext.BaseDirectory) ?? Path.Combine(Directory.GetCurrentDirectory(), "assets");
            }
            set => s_AssetsDir = value;
        }

        /// <summary>Folder of persistent data (PlayerPrefs, Application.persistentDataPath): env GAME_DATA_DIR,
        /// else "gamedata" under the current directory; created on use. Settable (tests).</summary>
        public static string DataDir
        {
            get
            {
                string dir = s_DataDir;
                if (dir == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    dir = !string.IsNullOrEmpty(env) ? env : Path.Combine(Directory.GetCurrentDirectory(), "gamedata");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
            set => s_DataDir = value;
        }

        static string FindUp(string start)
        {
            try
            {
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string p = Path.Combine(d.FullName, "assets");
                    if (Directory.Exists(p)) return p;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>Runs one frame of deltaTime seconds (unscaled).</summary>
        public static void Step(float deltaTime)
        {
            if (deltaTime < 0f) deltaTime = 0f;
            Time.Advance(deltaTime);
            Input.BeginFrame();

            RunStarts();

            // fixed steps (FixedUpdate and automatic 2D physics)
            s_FixedAccumulator += Math.Min(Time.deltaTime, Time.maximumDeltaTime);
            int guard = 0;
            while (Time.fixedDeltaTime > 0f && s_FixedAccumulator >= Time.fixedDeltaTime && guard++ < 50)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in Lifecycle.Behaviours.ToArray())
                    if (Runs(mb)) Lifecycle.Call(mb, "FixedUpdate");
                if (Physics2D.simulationMode == SimulationMode2D.FixedUpdate) Physics2D.Simulate(Time.fixedDeltaTime);
            }

            foreach (MonoBehaviour mb in Lifecycle.Behaviours.ToArray())
                if (Runs(mb)) Lifecycle.Call(mb, "Update");
            if (Physics2D.simulationMode == SimulationMode2D.Update) Physics2D.Simulate(Time.deltaTime);

            Scheduler.Tick(false);
            AsyncOperation.TickAll();
            Video.VideoPlayer.TickAll();
            Playables.PlayableDirector.TickAll();

            foreach (MonoBehaviour mb in Lifecycle.Behaviours.ToArray())
                if (Runs(mb)) Lifecycle.Call(mb, "LateUpdate");

            Renderer.TickVisibility();
            Scheduler.Tick(true);

            RunDestroys();
            PlayerPrefs.Flush();

            Action tickers = Tickers;
            if (tickers != null)
            {
                foreach (Action a in tickers.GetInvocationList())
                {
                    try { ((Action)a)(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }

        static bool Runs(MonoBehaviour mb) => !Object.IsNull(mb) && mb.m_Started && mb.isActiveAndEnabled;

        static void RunStarts()
        {
            // Start runs before the first Update of each enabled, active behaviour.
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in Lifecycle.Behaviours.ToArray())
                {
                    if (Object.IsNull(mb) || mb.m_Started || !mb.m_Awoken || !mb.isActiveAndEnabled) continue;
                    mb.m_Started = true;
                    any = true;
                    Lifecycle.Call(mb, "Start");
                }
                if (!any) break;
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_Destroy.Add(new PendingDestroy { Target = obj, Time = Time.time + Math.Max(0f, t) });
            if (t <= 0f && obj is Component c && !(c is Transform))
            {
                // a destroyed component stops taking part in the frame right away
            }
        }

        static void RunDestroys()
        {
            if (s_Destroy.Count == 0) return;
            var due = s_Destroy.FindAll(p => p.Time <= Time.time);
            s_Destroy.RemoveAll(p => p.Time <= Time.time);
            foreach (PendingDestroy p in due) Lifecycle.DestroyNow(p.Target);
        }

        /// <summary>Calls OnApplicationQuit on every behaviour (used by Application.Quit).</summary>
        internal static void SendQuit()
        {
            foreach (MonoBehaviour mb in Lifecycle.Behaviours.ToArray())
                if (!Object.IsNull(mb)) Lifecycle.Call(mb, "OnApplicationQuit");
        }

        /// <summary>Destroys every object and resets Time, input, scheduler and caches (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.AllObjects())
                if (!Object.IsNull(go) && go.transform.parent == null) Lifecycle.DestroyNow(go);
            foreach (GameObject go in GameObject.AllObjects())
                Lifecycle.DestroyNow(go);
            s_Destroy.Clear();
            Scheduler.Clear();
            Lifecycle.Clear();
            AsyncOperation.ClearAll();
            s_FixedAccumulator = 0f;
            QuitRequested = false;
            Time.ResetAll();
            Input.ResetAll();
            PlayerPrefs.ResetCache();
            Physics2D.ResetAll();
            Renderer.ResetAll();
            SceneManagement.SceneManager.ResetAll();
            Assets.ResetAll();
        }
    }
}
