// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>Immediate-mode controls: each call answers the current event and, in the repaint pass, is recorded.</summary>
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static Color color { get; set; } = Color.white;
        public static GUISkin skin { get; set; }

        public static void Label(Rect position, string text) { Label(position, text, (GUIStyle)null); }
        /// <summary>
        /// The style argument is ignored here, while Unity draws the label with it; only the text
        /// and rect are recorded.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { Current(); GUIHost.Record("label", text, position, null); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Label(position, content == null ? null : content.text, style); }

        public static void Box(Rect position, string text, GUIStyle style) { Current(); GUIHost.Record("box", text, position, null); }

        public static void DrawTexture(Rect position, Texture image)
        {
            Current();
            GUIHost.Record("texture", image == null ? null : image.name, position, null);
        }

        public static bool Button(Rect position, string text) { return Button(position, text, null); }
        /// <summary>
        /// The style argument is ignored here, while Unity draws the button with it.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            bool clicked = Press(GUIHost.NextId(), position);
            GUIHost.Record("button", text, position, null);
            return clicked;
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            if (Press(GUIHost.NextId(), position)) value = !value;
            GUIHost.Record("toggle", text, position, value ? "on" : "off");
            return value;
        }

        /// <summary>The press and the release set the value from the mouse x across the rect.</summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            int id = GUIHost.NextId();
            Event e = Current();
            EventType type = e.GetTypeForControl(id);
            bool take = type == EventType.MouseDown && position.Contains(e.mousePosition);
            // Only a press and a release move the value, because this stub's events have no drag
            // type; Unity's slider also follows the mouse while it is dragged.
            if (take || (type == EventType.MouseUp && GUIUtility.hotControl == id))
            {
                GUIUtility.hotControl = take ? id : 0;
                float t = position.width > 0 ? (e.mousePosition.x - position.x) / position.width : 0f;
                value = leftValue + Math.Clamp(t, 0f, 1f) * (rightValue - leftValue);
                e.Use();
            }
            GUIHost.Record("slider", string.Empty, position, GUIHost.Number(value));
            return value;
        }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            return Grid(position, selected, texts, xCount);
        }

        /// <summary>
        /// The style argument is ignored here, while Unity draws the cells with it.
        /// </summary>
        public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style)
        {
            string[] texts = new string[contents.Length];
            for (int i = 0; i < texts.Length; i++) texts[i] = contents[i] == null ? null : contents[i].text;
            return Grid(position, selected, texts, xCount);
        }

        /// <summary>Draws the window's title, then its function with positions inside the window's rect.</summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            Event e = Current();
            GUIHost.Record("window", text, clientRect, null);
            Vector2 origin = GUIHost.origin, mouse = e.mousePosition;
            GUIHost.origin = new Vector2(origin.x + clientRect.x, origin.y + clientRect.y);
            e.mousePosition = new Vector2(mouse.x - clientRect.x, mouse.y - clientRect.y);
            // The window function runs here, at once, inside the caller's pass, and the style is
            // ignored; Unity instead runs window functions after the OnGUI calls and draws the
            // window with its style.
            try { func(id); }
            finally
            {
                GUIHost.origin = origin;
                e.mousePosition = mouse;
            }
            return clientRect;
        }

        static Event Current()
        {
            if (Event.current == null) throw new ArgumentException("You can only call GUI functions from inside OnGUI.");
            return Event.current;
        }

        /// <summary>Button behaviour: the press on the rect takes hotControl; true on its release inside the rect.</summary>
        static bool Press(int id, Rect position)
        {
            Event e = Current();
            switch (e.GetTypeForControl(id))
            {
                case EventType.MouseDown:
                    if (position.Contains(e.mousePosition))
                    {
                        GUIUtility.hotControl = id;
                        e.Use();
                    }
                    break;
                case EventType.MouseUp:
                    if (GUIUtility.hotControl == id)
                    {
                        GUIUtility.hotControl = 0;
                        e.Use();
                        return position.Contains(e.mousePosition);
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Cells xCount to a row fill the rect. A release over a cell picks it, whoever took the press
        /// (so a popup that holds hotControl lets its list pick on release); each cell is recorded.
        /// </summary>
        static int Grid(Rect position, int selected, string[] texts, int xCount)
        {
            int id = GUIHost.NextId();
            Event e = Current();
            int count = texts.Length, columns = Math.Max(1, xCount);
            int rows = Math.Max(1, (count + columns - 1) / columns);
            float w = position.width / columns, h = position.height / rows;
            Vector2 m = e.mousePosition;
            bool inside = position.Contains(m);
            if (e.GetTypeForControl(id) == EventType.MouseDown && inside)
            {
                GUIUtility.hotControl = id;
                e.Use();
            }
            else if (e.type == EventType.MouseUp && (inside || GUIUtility.hotControl == id))
            {
                if (GUIUtility.hotControl == id) GUIUtility.hotControl = 0;
                e.Use();
                int column = Math.Min(columns - 1, (int)((m.x - position.x) / w));
                int row = Math.Min(rows - 1, (int)((m.y - position.y) / h));
                int cell = row * columns + column;
                if (inside && cell < count) selected = cell;
            }
            for (int i = 0; i < count; i++)
            {
                Rect r = new Rect(position.x + (i % columns) * w, position.y + (i / columns) * h, w, h);
                GUIHost.Record("cell", texts[i], r, i == selected ? "selected" : null);
            }
            return selected;
        }
    }
}
