// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;

namespace UnityEngine
{
    public enum EventType { MouseDown, MouseUp, Repaint, Ignore, Used }

    /// <summary>The input event an OnGUI pass handles; Event.current is null outside OnGUI.</summary>
    public class Event
    {
        public static Event current { get; set; }

        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }

        /// <summary>Marks the event as taken, so controls drawn later don't answer it.</summary>
        public void Use() { type = EventType.Used; }

        /// <summary>While a control holds hotControl, mouse events reach only that control.</summary>
        public EventType GetTypeForControl(int controlID)
        {
            int hot = GUIUtility.hotControl;
            if ((type == EventType.MouseDown || type == EventType.MouseUp) && hot != 0 && hot != controlID)
                return EventType.Ignore;
            return type;
        }
    }
}
