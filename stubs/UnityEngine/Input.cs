// Stand-in for the Unity engine: Input, a keyboard/mouse/touch state that the start program or tests set (nothing is read from a device).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Menu = 319
    }

    public static class Input
    {
        static readonly HashSet<int> now = new HashSet<int>(), before = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>Presses or releases a key or mouse button (KeyCode.Mouse0..2) for the following frames.</summary>
        public static void SetKey(KeyCode key, bool down) { if (down) now.Add((int)key); else now.Remove((int)key); }
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetTouches(params Touch[] touches) { touchList.Clear(); touchList.AddRange(touches); }
        internal static void EndFrame() { before.Clear(); before.UnionWith(now); }

        public static bool GetKey(KeyCode key) => now.Contains((int)key);
        public static bool GetKeyDown(KeyCode key) => now.Contains((int)key) && !before.Contains((int)key);
        public static bool GetKeyUp(KeyCode key) => !now.Contains((int)key) && before.Contains((int)key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static int touchCount => touchList.Count;
        public static Touch GetTouch(int index) => touchList[index];
    }
}
