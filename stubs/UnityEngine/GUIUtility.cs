// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;

namespace UnityEngine
{
    public static class GUIUtility
    {
        /// <summary>The control that owns the mouse while the button is held (0: none).</summary>
        public static int hotControl { get; set; }

        /// <summary>Ids count up from 1 in drawing order, restarting with each OnGUI pass.</summary>
        public static int GetControlID(int hint, FocusType focus) { return GUIHost.NextId(); }
    }
}
