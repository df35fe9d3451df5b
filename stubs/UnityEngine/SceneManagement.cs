// Stand-in for Unity's engine (UnityEngine.SceneManagement) and AsyncOperation. Scenes are not written:
// loading a scene by name makes it the active scene (Single mode destroys the objects not kept by
// DontDestroyOnLoad); the start program builds a scene's nodes in code. Async operations complete on a
// later frame of the EngineLoop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();

        bool m_Done;
        float m_Progress;
        internal int m_FramesLeft = 1;
        internal Func<bool> m_Ready;
        internal Action m_OnFinish;

        public bool isDone => m_Done;
        public bool allowSceneActivation { get; set; } = true;

        internal AsyncOperation() { }

        /// <summary>Registers an operation that finishes after `frames` frames (and once ready() is true).</summary>
        internal static T Schedule<T>(T op, int frames = 1, Func<bool> ready = null, Action onFinish = null) where T : AsyncOperation
        {
            op.m_FramesLeft = frames;
            op.m_Ready = ready;
            op.m_OnFinish = onFinish;
            s_Pending.Add(op);
            return op;
        }

        internal void Finish()
        {
            if (m_Done) return;
            try { m_OnFinish?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            m_Done = true;
            m_Progress = 1f;
            s_Pending.Remove(this);
        }

        internal static void TickAll()
        {
            foreach (AsyncOperation op in s_Pending.ToArray())
            {
                if (op.m_Done) continue;
                if (op.m_FramesLeft > 0) op.m_FramesLeft--;
                op.m_Progress = Math.Min(0.9f, op.m_Progress + 0.45f);
                if (op.m_FramesLeft > 0) continue;
                if (op.m_Ready != null && !op.m_Ready()) continue;
                if (!op.allowSceneActivation) continue;
                op.Finish();
            }
        }

        internal static void ClearAll() => s_Pending.Clear();
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene : IEquatable<Scene>
    {
        internal int m_Handle;

        public bool isLoaded => SceneManager.IsLoaded(m_Handle);
        public string name => SceneManager.NameOf(m_Handle);
        public bool IsValid() => m_Handle > 0;

        public bool Equals(Scene other) => m_Handle == other.m_Handle;
        public override bool Equals(object obj) => obj is Scene s && Equals(s);
        public override int GetHashCode() => m_Handle;
    }

    public static class SceneManager
    {
        static readonly List<string> s_Names = new List<string> { "Start" };
        static readonly HashSet<int> s_Loaded = new HashSet<int> { 1 };
        static int s_Active = 1;

        internal static bool IsLoaded(int handle) => s_Loaded.Contains(handle);
        internal static string NameOf(int handle) => handle > 0 && handle <= s_Names.Count ? s_Names[handle - 1] : null;

        /// <summary>Raised once a scene is loaded: the start program builds the nodes the scene holds.</summary>
        public static event System.Action<Scene, LoadSceneMode> sceneLoaded;

        static int HandleOf(string name)
        {
            string n = name ?? "";
            int slash = n.LastIndexOf('/');
            if (slash >= 0) n = n.Substring(slash + 1);
            if (n.EndsWith(".unity", StringComparison.Ordinal)) n = n.Substring(0, n.Length - 6);
            int i = s_Names.IndexOf(n);
            if (i >= 0) return i + 1;
            s_Names.Add(n);
            return s_Names.Count;
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            s_Active = scene.m_Handle;
            return true;
        }
        public static Scene GetSceneByName(string name)
        {
            int i = s_Names.IndexOf(name);
            return new Scene { m_Handle = i >= 0 ? i + 1 : 0 };
        }

        internal static Scene DoLoad(string name, LoadSceneMode mode)
        {
            int h = HandleOf(name);
            var scene = new Scene { m_Handle = h };
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in GameObject.AllObjects())
                    if (!Object.IsNull(go) && go.transform.parent == null && !go.m_DontDestroyOnLoad) Lifecycle.DestroyNow(go);
                s_Loaded.Clear();
            }
            s_Loaded.Add(h);
            if (mode == LoadSceneMode.Single)
            {
                s_Active = h;
            }
            sceneLoaded?.Invoke(scene, mode);
            return scene;
        }

        internal static void DoUnload(int handle)
        {
            if (!s_Loaded.Remove(handle)) return;
            if (s_Active == handle)
                foreach (int h in s_Loaded) { s_Active = h; break; }
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene) => AsyncOperation.Schedule(new AsyncOperation(), 1, null, () => DoUnload(scene.m_Handle));

        internal static void ResetAll()
        {
            s_Loaded.Clear();
            s_Loaded.Add(1);
            s_Active = 1;
        }
    }
}
