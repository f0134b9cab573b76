// Stand-in for the Unity engine: Input, a keyboard/mouse state that nothing presses (no device is read; no touch or axis moves).
using System.Collections.Generic;

namespace UnityEngine
{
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

        /// <summary>
        /// Settable here, while Unity's is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        internal static void EndFrame() { before.Clear(); before.UnionWith(now); }

        public static bool GetKey(KeyCode key) => now.Contains((int)key);
        public static bool GetKeyDown(KeyCode key) => now.Contains((int)key) && !before.Contains((int)key);
        public static bool GetKeyUp(KeyCode key) => !now.Contains((int)key) && before.Contains((int)key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        /// <summary>
        /// Always 0 for any name, unlike Unity, which reads the configured axis and throws for an
        /// unknown name.
        /// </summary>
        public static float GetAxis(string axisName) => 0f;
        public static int touchCount => 0;
    }
}
