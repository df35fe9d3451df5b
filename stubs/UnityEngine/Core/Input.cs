// Stand-in for Unity's engine (UnityEngine): Input, fed by the start program (SetKey) instead of a
// device; KeyCode; Screen with a fixed portrait resolution.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PendingPress = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PressedThisFrame = new HashSet<KeyCode>();
        static readonly List<Touch> s_Touches = new List<Touch>();

        public static Vector3 mousePosition { get; private set; }

        // ---- feeding (start program / tests) ----

        /// <summary>Presses (down = true) or releases a key; seen by the next frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) { s_Down.Add(key); s_PendingPress.Add(key); }
            else s_Down.Remove(key);
        }

        internal static void BeginFrame()
        {
            s_PressedThisFrame.Clear();
            foreach (KeyCode k in s_PendingPress) s_PressedThisFrame.Add(k);
            s_PendingPress.Clear();
        }

        internal static void ResetAll()
        {
            s_Down.Clear();
            s_PendingPress.Clear();
            s_PressedThisFrame.Clear();
            s_Touches.Clear();
            mousePosition = Vector3.zero;
        }

        // ---- reading ----

        public static bool GetKey(KeyCode key) => s_Down.Contains(key) || s_PressedThisFrame.Contains(key);

        public static int touchCount => s_Touches.Count;
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
    }
}
