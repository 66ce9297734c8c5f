// Part of the engine stand-in: Input (what the host set for this frame) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool press)> s_Keys = new List<(KeyCode, bool)>();
        static string s_Text = "";
        static Vector2 s_Move, s_Delta;
        static Vector3 s_Pos;
        static float s_Scroll;

        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; private set; }
        public static string inputString { get; private set; } = "";
        public static bool anyKeyDown => down.Count > 0 || inputString.Length > 0;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        /// <summary>
        /// Only "Jump", read from Space, works here, and other names give false, where Unity throws
        /// for a button not set up in the Input Manager.
        /// </summary>
        public static bool GetButtonDown(string name) => name == "Jump" && GetKeyDown(KeyCode.Space);
        /// <summary>
        /// Gives the raw value at once, with none of the smoothing by the Input Manager's gravity
        /// and sensitivity that Unity applies.
        /// </summary>
        public static float GetAxis(string name) => GetAxisRaw(name);
        public static float GetAxisRaw(string name)
        {
            switch (name)
            {
                case "Horizontal": return Dir(KeyCode.D, KeyCode.RightArrow) - Dir(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Dir(KeyCode.W, KeyCode.UpArrow) - Dir(KeyCode.S, KeyCode.DownArrow);
                case "Mouse X": return s_Delta.x;
                case "Mouse Y": return s_Delta.y;
                // An unknown axis gives 0 here, where Unity throws.
                default: return 0;
            }
        }
        static float Dir(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1 : 0;

        // the host's input, taken by the next frame
        internal static void Key(KeyCode key, bool press) => s_Keys.Add((key, press));
        internal static void Type(string text) => s_Text += text;
        internal static void Move(float dx, float dy) { s_Move += new Vector2(dx, dy); s_Pos += new Vector3(dx, dy, 0); }
        internal static void SetPosition(Vector3 p) => s_Pos = p;
        internal static void Scroll(float d) => s_Scroll += d;

        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            foreach (var (k, press) in s_Keys)
                if (press ? held.Add(k) : held.Remove(k)) (press ? down : up).Add(k);
            s_Keys.Clear();
            inputString = s_Text; s_Text = "";
            s_Delta = s_Move; s_Move = Vector2.zero;
            mouseScrollDelta = new Vector2(0, s_Scroll); s_Scroll = 0;
            mousePosition = s_Pos;
        }

        internal static void Reset()
        {
            held.Clear(); s_Keys.Clear(); s_Text = ""; s_Move = Vector2.zero; s_Pos = Vector3.zero; s_Scroll = 0;
            BeginFrame();
        }
    }
}
