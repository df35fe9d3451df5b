// Stand-in for Unity's engine (UnityEngine): Input, fed by the start program (SetKey, SetMouse,
// SetTouch) instead of a device; KeyCode; Screen with a fixed portrait resolution.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public enum TouchType
    {
        Direct = 0,
        Indirect = 1,
        Stylus = 2,
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public TouchType type { get; set; }
        public float pressure { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PendingPress = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PendingRelease = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PressedThisFrame = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_ReleasedThisFrame = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static readonly List<Touch> s_Touches = new List<Touch>();

        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool touchSupported => true;
        public static bool mousePresent => false;
        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; private set; }
        public static string inputString => "";
        public static bool anyKey => s_Down.Count > 0 || s_PressedThisFrame.Count > 0;
        public static bool anyKeyDown => s_PressedThisFrame.Count > 0;

        // ---- feeding (start program / tests) ----

        /// <summary>Presses (down = true) or releases a key; seen by the next frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) { s_Down.Add(key); s_PendingPress.Add(key); }
            else { s_Down.Remove(key); s_PendingRelease.Add(key); }
        }

        public static void SetMouse(Vector3 position) => mousePosition = position;

        public static void SetAxis(string axisName, float value) => s_Axes[axisName] = value;

        public static void SetTouches(IEnumerable<Touch> touches)
        {
            s_Touches.Clear();
            if (touches != null) s_Touches.AddRange(touches);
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
                s_PendingRelease.Add(KeyCode.Mouse0);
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
            s_ReleasedThisFrame.Clear();
            foreach (KeyCode k in s_PendingPress) s_PressedThisFrame.Add(k);
            foreach (KeyCode k in s_PendingRelease) s_ReleasedThisFrame.Add(k);
            s_PendingPress.Clear();
            s_PendingRelease.Clear();
        }

        internal static void ResetAll()
        {
            s_Down.Clear();
            s_PendingPress.Clear();
            s_PendingRelease.Clear();
            s_PressedThisFrame.Clear();
            s_ReleasedThisFrame.Clear();
            s_Axes.Clear();
            s_Touches.Clear();
            s_PendingTaps.Clear();
            s_EndingTaps.Clear();
            mousePosition = Vector3.zero;
        }

        // ---- reading ----

        public static bool GetKey(KeyCode key) => s_Down.Contains(key) || s_PressedThisFrame.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_PressedThisFrame.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_ReleasedThisFrame.Contains(key);
        public static bool GetKey(string name) => TryKey(name, out KeyCode k) && GetKey(k);
        public static bool GetKeyDown(string name) => TryKey(name, out KeyCode k) && GetKeyDown(k);
        public static bool GetKeyUp(string name) => TryKey(name, out KeyCode k) && GetKeyUp(k);

        static bool TryKey(string name, out KeyCode key)
        {
            if (name != null && name.Length == 1 && char.IsLetterOrDigit(name[0]))
                name = char.IsDigit(name[0]) ? "Alpha" + name : name.ToUpperInvariant();
            return Enum.TryParse(name?.Replace(" ", ""), true, out key);
        }

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static bool GetButton(string buttonName) => GetKey(buttonName);
        public static bool GetButtonDown(string buttonName) => GetKeyDown(buttonName);
        public static bool GetButtonUp(string buttonName) => GetKeyUp(buttonName);

        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static int touchCount => s_Touches.Count;
        public static Touch[] touches => s_Touches.ToArray();
        public static Touch GetTouch(int index) => s_Touches[index];

        public static Vector3 acceleration => Vector3.zero;
        public static void ResetInputAxes() => s_Axes.Clear();
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Exclaim = 33,
        DoubleQuote = 34,
        Hash = 35,
        Dollar = 36,
        Percent = 37,
        Ampersand = 38,
        Quote = 39,
        LeftParen = 40,
        RightParen = 41,
        Asterisk = 42,
        Plus = 43,
        Comma = 44,
        Minus = 45,
        Period = 46,
        Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58,
        Semicolon = 59,
        Less = 60,
        Equals = 61,
        Greater = 62,
        Question = 63,
        At = 64,
        LeftBracket = 91,
        Backslash = 92,
        RightBracket = 93,
        Caret = 94,
        Underscore = 95,
        BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266,
        KeypadDivide = 267,
        KeypadMultiply = 268,
        KeypadMinus = 269,
        KeypadPlus = 270,
        KeypadEnter = 271,
        KeypadEquals = 272,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Numlock = 300,
        CapsLock = 301,
        ScrollLock = 302,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
        Landscape = 3,
    }

    public enum FullScreenMode
    {
        ExclusiveFullScreen = 0,
        FullScreenWindow = 1,
        MaximizedWindow = 2,
        Windowed = 3,
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static float dpi => 320f;
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static Rect safeArea => new Rect(0f, 0f, width, height);
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static Resolution[] resolutions => new[] { currentResolution };

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
            fullScreen = fullscreen;
        }

        public static void SetResolution(int w, int h, FullScreenMode mode)
        {
            width = w;
            height = h;
            fullScreenMode = mode;
        }
    }
}
