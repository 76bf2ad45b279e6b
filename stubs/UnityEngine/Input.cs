// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { L = 108 }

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
            if (mouseDown) mousePosition = tap.Value;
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
