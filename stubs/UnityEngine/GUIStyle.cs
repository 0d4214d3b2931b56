// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>A style known by its name only; every line of text is LineHeight tall.</summary>
    public class GUIStyle
    {
        internal const float LineHeight = 20f;
        public string name;

        public GUIStyle() { name = string.Empty; }
        public GUIStyle(string name) { this.name = name; }

        public static implicit operator GUIStyle(string name) { return new GUIStyle(name); }

        /// <summary>Height of the content's text, one line each (no word wrap).</summary>
        public float CalcHeight(GUIContent content, float width)
        {
            string text = content == null || content.text == null ? string.Empty : content.text;
            int lines = 1;
            foreach (char c in text) if (c == '\n') lines++;
            return lines * LineHeight;
        }
    }

    /// <summary>A blank skin: the scripts only assign it to GUI.skin.</summary>
    public class GUISkin : Object
    {
    }

    public class GUIContent
    {
        public string text;

        public GUIContent() { text = string.Empty; }
        public GUIContent(string text) { this.text = text; }
    }
}
