// Stand-in for the company SDK (com.zw.sdk): the plumbing the stand-in shares. Callbacks the real
// SDK delivers later arrive on a later frame on the main thread (through UnityEngine.EngineLoop's
// Tickers); its small persistent values live in files under UnityEngine.EngineLoop.DataDir.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace com.zw.sdk
{
    internal static class SdkRuntime
    {
        private static readonly object s_Lock = new object();
        private static List<Action> s_Pending = new List<Action>();
        private static bool s_Hooked;

        /// <summary>Runs the action on the main thread on a later frame.</summary>
        public static void Post(Action action)
        {
            if (action == null)
            {
                return;
            }
            lock (s_Lock)
            {
                if (!s_Hooked)
                {
                    s_Hooked = true;
                    UnityEngine.EngineLoop.Tickers += Tick;
                }
                s_Pending.Add(action);
            }
        }

        /// <summary>Runs the actions one after the other, each on its own later frame.</summary>
        public static void PostSequence(params Action[] actions)
        {
            PostChain(actions, 0);
        }

        private static void PostChain(Action[] actions, int index)
        {
            if (index >= actions.Length)
            {
                return;
            }
            Post(() =>
            {
                actions[index]?.Invoke();
                PostChain(actions, index + 1);
            });
        }

        private static void Tick()
        {
            List<Action> run;
            lock (s_Lock)
            {
                if (s_Pending.Count == 0)
                {
                    return;
                }
                run = s_Pending;
                s_Pending = new List<Action>();
            }
            foreach (Action a in run)
            {
                // As in the engine, a callback that throws is logged and the others still run.
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }
        }

        public static void Reset()
        {
            lock (s_Lock)
            {
                s_Pending.Clear();
            }
        }

        public static void Log(string text)
        {
            UnityEngine.Debug.Log("[SDK] " + text);
        }

        public static string Describe(Dictionary<string, object> values)
        {
            if (values == null)
            {
                return "{}";
            }
            var sb = new StringBuilder("{");
            bool first = true;
            foreach (var pair in values)
            {
                if (!first) sb.Append(", ");
                first = false;
                sb.Append(pair.Key).Append('=').Append(pair.Value);
            }
            return sb.Append('}').ToString();
        }

        /// <summary>Folder of the stand-in's own files under the data dir.</summary>
        public static string Dir(string sub)
        {
            string dir = Path.Combine(UnityEngine.EngineLoop.DataDir, "sdk", sub);
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>An id made once and kept in a file under the data dir.</summary>
        public static string StableId(string name)
        {
            lock (s_Lock)
            {
                string file = Path.Combine(Dir(string.Empty), name);
                if (File.Exists(file))
                {
                    string id = File.ReadAllText(file).Trim();
                    if (id.Length > 0)
                    {
                        return id;
                    }
                }
                string made = Guid.NewGuid().ToString("N");
                File.WriteAllText(file, made);
                return made;
            }
        }

        /// <summary>A file name made safe from any text (ids and tags come from the game): letters,
        /// digits and '-' stay, every other byte becomes "_xx", so different texts stay apart.</summary>
        public static string SafeName(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "_";
            }
            var sb = new StringBuilder(text.Length);
            foreach (byte b in Encoding.UTF8.GetBytes(text))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-')
                {
                    sb.Append(c);
                }
                else
                {
                    sb.Append('_').Append(b.ToString("x2"));
                }
            }
            return sb.ToString();
        }
    }
}
