// Stand-in for Unity's legacy UnityEngine.Input: keys, mouse buttons, pointer and axes, fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> tapped = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        /// <summary>
        /// It stays empty here, while Unity fills it with the characters typed this frame.
        /// </summary>
        public static string inputString { get; private set; } = "";

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);

        /// <summary>
        /// An unknown axis gives 0 here, while Unity throws an ArgumentException for an axis that
        /// is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0f;

        // Fed by the host.

        public static void PressKey(KeyCode key)
        {
            if (held.Add(key))
                down.Add(key);
        }

        /// A key pressed and released: down in this frame, up in the next.
        public static void TapKey(KeyCode key)
        {
            PressKey(key);
            tapped.Add(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var key in tapped)
            {
                held.Remove(key);
                up.Add(key);
            }
            tapped.Clear();
            inputString = "";
            mouseScrollDelta = Vector2.zero;
        }
    }
}
