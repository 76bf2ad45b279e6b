// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    // Input comes from the host (Engine.Tap, Engine.PressKey) and holds for the one frame after it.
    public static class Input
    {
        internal static Vector2? tap;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static bool mouseDown;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        internal static void BeginFrame()
        {
            mouseDown = tap.HasValue;
            if (mouseDown) mousePosition = new Vector3(tap.Value.x, tap.Value.y, 0f);
            tap = null;
            down = keys;
            keys = new HashSet<KeyCode>();
        }

        internal static void EndFrame()
        {
            mouseDown = false;
            down.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            tap = null;
            keys.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
