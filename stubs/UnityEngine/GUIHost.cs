// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>Runs the OnGUI passes of a frame: one per queued mouse event, then a recorded repaint.</summary>
    internal static class GUIHost
    {
        static readonly List<Event> queue = new List<Event>();
        static Vector2 mouse;
        static int lastId;
        static List<GuiControl> recording;
        internal static List<GuiControl> controls = new List<GuiControl>();
        internal static Vector2 origin;    // top-left of the window being drawn into

        internal static void Queue(EventType type, float x, float y)
        {
            queue.Add(new Event { type = type, mousePosition = new Vector2(x, y) });
        }

        internal static void Reset()
        {
            queue.Clear();
            controls = new List<GuiControl>();
            mouse = Vector2.zero;
            GUIUtility.hotControl = 0;
        }

        internal static void DoFrame()
        {
            Event[] events = queue.ToArray();
            queue.Clear();
            foreach (Event e in events)
            {
                mouse = e.mousePosition;
                if (e.type == EventType.MouseDown) GUIUtility.hotControl = 0;
                // No Layout pass comes first, unlike Unity, which calls OnGUI for Layout before
                // each event.
                Pass(e.type, null);
                if (e.type == EventType.MouseUp) GUIUtility.hotControl = 0;   // the button is up: nobody holds the mouse
            }
            List<GuiControl> drawn = new List<GuiControl>();
            try { Pass(EventType.Repaint, drawn); }
            finally { controls = drawn; }
        }

        static void Pass(EventType type, List<GuiControl> record)
        {
            Event.current = new Event { type = type, mousePosition = mouse };
            GUI.color = Color.white;
            GUI.skin = null;
            lastId = 0;
            origin = Vector2.zero;
            recording = record;
            try { Engine.CallAll("OnGUI"); }
            finally
            {
                Event.current = null;
                recording = null;
                origin = Vector2.zero;
            }
        }

        internal static int NextId() { return ++lastId; }

        internal static void Record(string kind, string text, Rect rect, string value)
        {
            if (recording == null) return;
            Rect r = new Rect(rect.x + origin.x, rect.y + origin.y, rect.width, rect.height);
            recording.Add(new GuiControl(kind, text ?? string.Empty, r, value));
        }

        internal static string Number(float f) { return f.ToString("0.###", CultureInfo.InvariantCulture); }
    }
}
