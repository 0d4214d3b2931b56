// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The player's side: scenes, frames, input and prefab templates, for the example program and tests.</summary>
    public static partial class Host
    {
        /// <summary>The web page's part: ExternalEval (args null) and ExternalCall.</summary>
        public static Action<string, object[]> Page;
        /// <summary>Exceptions the scripts threw; the loop logs them and goes on, as the player does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Starts afresh: no objects, scenes, input, page or time, default volume and quality; preferences read from the file.</summary>
        public static void Reset(string prefsFile)
        {
            Engine.Clear();
            Application.Reset();
            Time.Reset();
            Input.Reset();
            GUIHost.Reset();
            Physics.Reset();
            Screen.lockCursor = false;
            AudioListener.volume = 1;
            QualitySettings.currentLevel = QualityLevel.Fantastic;
            Page = null;
            Errors.Clear();
            PlayerPrefs.Open(prefsFile);
        }

        /// <summary>Scenes get build indexes in the order they are registered.</summary>
        public static void RegisterScene(string name, Action builder)
        {
            Application.scenes.Add(new KeyValuePair<string, Action>(name, builder));
        }

        public static void LoadLevel(string name)
        {
            Application.LoadLevel(name);
            Application.DoLoad();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Engine.Frame();
        }

        public static void KeyDown(string key) { Input.Press(key, string.Empty); }
        public static void KeyUp(string key) { Input.Release(key); }
        public static void Hold(string key, int frames)
        {
            KeyDown(key);
            Step(frames);
            KeyUp(key);
        }
        /// <summary>One key press with that character, as typed.</summary>
        public static void Type(char c)
        {
            string key = c == ' ' ? "space" : char.ToLowerInvariant(c).ToString();
            Input.Press(key, c.ToString());
            Step();
            KeyUp(key);
        }
        public static void MoveMouse(float dx, float dy, int frames)
        {
            Input.mouseMove = new Vector2(dx, dy);
            Step(frames);
            Input.mouseMove = Vector2.zero;
        }

        /// <summary>An object kept out of the scene (never updated, found or hit) that only Instantiate copies.</summary>
        public static GameObject MakePrefab(string name)
        {
            return new GameObject(name) { template = true };
        }
    }
}
