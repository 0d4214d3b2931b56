// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keys by Unity's names as the host holds them, and mouse movement per frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> pressed = new HashSet<string>(), pressedThisFrame = new HashSet<string>();
        static string typed = string.Empty, typedThisFrame = string.Empty;
        internal static Vector2 mouseMove;
        static Vector2 mouseThisFrame;

        public static bool GetKey(string name) { return held.Contains(name); }
        /// <summary>The arrow keys, by their names "up", "down", "left", "right".</summary>
        public static bool GetKey(KeyCode key) { return GetKey(key.ToString().Replace("Arrow", string.Empty).ToLowerInvariant()); }
        public static bool anyKeyDown { get { return pressedThisFrame.Count > 0; } }
        public static string inputString { get { return typedThisFrame; } }
        public static float GetAxis(string axis)
        {
            return axis == "Mouse X" ? mouseThisFrame.x : axis == "Mouse Y" ? mouseThisFrame.y : 0;
        }

        internal static void Press(string key, string character)
        {
            held.Add(key);
            pressed.Add(key);
            typed += character;
        }
        internal static void Release(string key) { held.Remove(key); }

        internal static void BeginFrame()
        {
            pressedThisFrame.Clear();
            pressedThisFrame.UnionWith(pressed);
            pressed.Clear();
            typedThisFrame = typed;
            typed = string.Empty;
            mouseThisFrame = mouseMove;
            // The web player frees the cursor on Escape.
            if (pressedThisFrame.Contains("escape")) Screen.lockCursor = false;
        }

        internal static void Reset()
        {
            held.Clear(); pressed.Clear(); pressedThisFrame.Clear();
            typed = typedThisFrame = string.Empty;
            mouseMove = mouseThisFrame = Vector2.zero;
        }
    }
}
