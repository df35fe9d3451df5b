// Stand-in for Unity's engine (UnityEngine): Input, fed by the start program and tests (SetKey, Tap)
// instead of a device; KeyCode; Screen with a fixed portrait resolution.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Ended = 3,
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PendingPress = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PressedThisFrame = new HashSet<KeyCode>();
        static readonly List<Touch> s_Touches = new List<Touch>();

        /// <summary>
        /// This moves only when a tap begins and then keeps that point, while Unity's mousePosition
        /// follows the pointer every frame.
        /// </summary>
        public static Vector3 mousePosition { get; private set; }

        // ---- feeding (start program / tests) ----

        /// <summary>Presses (down = true) or releases a key; seen by the next frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) { s_Down.Add(key); s_PendingPress.Add(key); }
            else s_Down.Remove(key);
        }

        static readonly List<Vector2> s_PendingTaps = new List<Vector2>();
        static readonly List<int> s_EndingTaps = new List<int>();

        /// <summary>A tap: one touch that begins in the next frame and ends (phase Ended) in the frame
        /// after, then is gone; the left mouse button follows it.</summary>
        public static void Tap(Vector2 position) => s_PendingTaps.Add(position);

        internal static void BeginFrame()
        {
            // taps: Began -> Ended -> removed
            foreach (int id in s_EndingTaps)
            {
                int i = s_Touches.FindIndex(t => t.fingerId == id);
                if (i >= 0) s_Touches.RemoveAt(i);
            }
            s_EndingTaps.Clear();
            for (int i = 0; i < s_Touches.Count; i++)
            {
                Touch t = s_Touches[i];
                if (t.fingerId < 1000) continue;
                t.phase = TouchPhase.Ended;
                t.tapCount = 1;
                s_Touches[i] = t;
                s_EndingTaps.Add(t.fingerId);
                s_Down.Remove(KeyCode.Mouse0);
            }
            foreach (Vector2 p in s_PendingTaps)
            {
                s_Touches.Add(new Touch { fingerId = 1000 + s_Touches.Count, position = p, rawPosition = p, phase = TouchPhase.Began, tapCount = 1 });
                mousePosition = new Vector3(p.x, p.y, 0f);
                s_Down.Add(KeyCode.Mouse0);
                s_PendingPress.Add(KeyCode.Mouse0);
            }
            s_PendingTaps.Clear();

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
            s_PendingTaps.Clear();
            s_EndingTaps.Clear();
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
        Mouse0 = 323,
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values that never change here. Unity reports the current screen or
        /// window size in pixels.
        /// </summary>
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
    }
}
