// Stand-in for the game engine: input, as the host feeds it through EngineHost; edges against the previous frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    /// <summary>
    /// Carries only fingerId, position and phase; the engine's Touch also has members such as
    /// deltaPosition and tapCount, which this stub leaves out.
    /// </summary>
    public struct Touch {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input {
        static bool[] mouse = new bool[3], prevMouse = new bool[3];
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), prevKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> oneFrameKeys = new HashSet<KeyCode>();
        static HashSet<string> buttons = new HashSet<string>(), prevButtons = new HashSet<string>();
        static Touch[] frameTouches = new Touch[0];
        static Dictionary<int, Vector2> lastTouches = new Dictionary<int, Vector2>();
        static Vector2 scroll;

        internal static void BeginFrame() {
            prevMouse = mouse;
            mouse = new bool[3];
            for (int i = 0; i < 3 && i < EngineHost.mouseButtons.Length; i++) mouse[i] = EngineHost.mouseButtons[i];
            prevKeys = keys;
            keys = new HashSet<KeyCode>(EngineHost.heldKeys.Concat(oneFrameKeys));
            prevButtons = buttons;
            buttons = new HashSet<string>(EngineHost.heldButtons);
            scroll = EngineHost.mouseScrollDelta;
            // Phases from history: new finger Began, same finger Moved or Stationary, a finger gone Ended (for one frame).
            var list = new List<Touch>();
            var now = new Dictionary<int, Vector2>();
            foreach (Touch t in EngineHost.touches) {
                Touch n = t;
                bool had = lastTouches.TryGetValue(t.fingerId, out Vector2 last);
                n.phase = !had ? TouchPhase.Began : t.position == last ? TouchPhase.Stationary : TouchPhase.Moved;
                now[t.fingerId] = t.position;
                list.Add(n);
            }
            foreach (var kv in lastTouches)
                if (!now.ContainsKey(kv.Key)) list.Add(new Touch { fingerId = kv.Key, position = kv.Value, phase = TouchPhase.Ended });
            lastTouches = now;
            frameTouches = list.ToArray();
        }
        internal static void EndFrame() { oneFrameKeys.Clear(); EngineHost.mouseScrollDelta = Vector2.zero; }
        internal static void Reset() {
            mouse = new bool[3]; prevMouse = new bool[3];
            keys.Clear(); prevKeys.Clear(); oneFrameKeys.Clear(); buttons.Clear(); prevButtons.Clear();
            frameTouches = new Touch[0]; lastTouches.Clear(); scroll = default;
        }

        public static Vector3 mousePosition => EngineHost.mousePosition;
        public static bool GetMouseButton(int button) => mouse[button];
        public static bool GetMouseButtonDown(int button) => mouse[button] && !prevMouse[button];
        public static bool GetMouseButtonUp(int button) => !mouse[button] && prevMouse[button];
        public static Vector2 mouseScrollDelta => scroll;

        public static int touchCount => frameTouches.Length;
        public static Touch GetTouch(int index) => frameTouches[index];

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !prevKeys.Contains(key);
        public static bool anyKey => keys.Count > 0 || mouse.Any(b => b);

        /// <summary>
        /// A button name the host never reports gives false here, and false for Down and Up too;
        /// the engine throws an ArgumentException for a name not set up in its input manager.
        /// </summary>
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName) && !prevButtons.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => !buttons.Contains(buttonName) && prevButtons.Contains(buttonName);
    }

    // The engine's key numbers.
    public enum KeyCode {
        Space = 32, Comma = 44, Period = 46, D = 100, F = 102, G, H, J = 106, R = 114, S, T,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, KeypadMinus = 269, KeypadPlus,
        LeftShift = 304, LeftControl = 306, LeftAlt = 308,
    }
}
