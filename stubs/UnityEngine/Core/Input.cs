// Stand-in for Unity's Input: keys, mouse buttons, mouse position and axes, as the host sets them between frames.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class Input
    {
        // A key is held from its down frame up to (not including) its up frame.
        static readonly Dictionary<KeyCode, (int down, int up)> keys = new Dictionary<KeyCode, (int, int)>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>
        /// The host can set this field, and each Step moves it by the mouse axes; Unity's
        /// mousePosition is read-only.
        /// </summary>
        public static Vector3 mousePosition;

        internal static void Reset() { keys.Clear(); axes.Clear(); mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0f); }

        // Each frame the mouse moves by its axes on the screen: Unity's "Mouse X"/"Mouse Y" are the move in pixels times 0.1.
        internal static void MoveMouse()
        {
            mousePosition = new Vector3(Mathf.Clamp(mousePosition.x + GetAxis("Mouse X") * 10f, 0f, Screen.width), Mathf.Clamp(mousePosition.y + GetAxis("Mouse Y") * 10f, 0f, Screen.height), 0f);
        }

        // Host: press and release a key in the next frame(s); holdFrames frames held.
        public static void PressKey(KeyCode key, int holdFrames = 1) => keys[key] = (Time.frameCount + 1, Time.frameCount + 1 + holdFrames);
        // Host: hold a key from the next frame, or let it go in the next frame.
        public static void HoldKey(KeyCode key, bool held)
        {
            if (held) keys[key] = (Time.frameCount + 1, int.MaxValue);
            else if (keys.TryGetValue(key, out var s) && s.up == int.MaxValue) keys[key] = (s.down, Time.frameCount + 1);
        }
        public static void SetAxis(string axis, float value) => axes[axis] = value;

        static bool Held(KeyCode k) => keys.TryGetValue(k, out var s) && s.down <= Time.frameCount && Time.frameCount < s.up;
        public static bool GetKey(KeyCode key) => Held(key);
        public static bool GetKeyDown(KeyCode key) => keys.TryGetValue(key, out var s) && s.down == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => keys.TryGetValue(key, out var s) && s.up == Time.frameCount;
        public static bool GetKey(string name) => GetKey(KeyFromName(name));
        public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
        public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));
        /// <summary>
        /// Only KeyCode member names parse, so Unity key names such as "left shift" give None and
        /// false. An unknown name also gives false here, where Unity throws an ArgumentException.
        /// </summary>
        static KeyCode KeyFromName(string name) => System.Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool anyKeyDown => keys.Values.Any(s => s.down == Time.frameCount);
        /// <summary>
        /// An unset axis gives 0, and set values are returned with no smoothing, so GetAxisRaw
        /// equals GetAxis. Unity throws for an axis that is not defined.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32, Exclaim = 33,
        DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41, Asterisk = 42,
        Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        RightCommand = 309, LeftCommand = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
        JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
        JoystickButton18, JoystickButton19
    }
}
