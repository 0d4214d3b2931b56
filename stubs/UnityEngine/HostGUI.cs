// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>A control drawn in the last repaint: kind (label, button, toggle, slider, cell, box, window, texture), text, screen rect, value.</summary>
    public class GuiControl
    {
        public readonly string kind, text, value;
        public readonly Rect rect;

        public GuiControl(string kind, string text, Rect rect, string value)
        {
            this.kind = kind; this.text = text; this.rect = rect; this.value = value;
        }

        /// <summary>The text on one line, newlines shown as \n.</summary>
        public string OneLineText { get { return text.Replace("\n", "\\n"); } }

        /// <summary>E.g. <c>button "Play" (330,300,140,70)</c> or <c>slider "" (125,240,300,30) = 0.5</c>.</summary>
        public override string ToString()
        {
            string s = kind + " \"" + OneLineText + "\" (" + GUIHost.Number(rect.x) + "," + GUIHost.Number(rect.y) + ","
                + GUIHost.Number(rect.width) + "," + GUIHost.Number(rect.height) + ")";
            return value == null ? s : s + " = " + value;
        }
    }

    public static partial class Host
    {
        /// <summary>The controls recorded in the last frame's repaint, in drawing order.</summary>
        public static List<GuiControl> Controls { get { return GUIHost.controls; } }

        /// <summary>The last repaint's controls, one a line.</summary>
        public static string Describe()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GuiControl c in GUIHost.controls) sb.Append(c).Append('\n');
            return sb.ToString();
        }

        /// <summary>
        /// Clicks the centre of the first control of the last repaint showing this text (the whole text; newlines
        /// may also be written \n as Describe shows them). Buttons, toggles, sliders and grid cells come before
        /// labels, boxes, windows and textures. Delivered in the next frame.
        /// </summary>
        public static void Click(string text)
        {
            GuiControl found = null;
            foreach (GuiControl c in GUIHost.controls)
            {
                if (c.text != text && c.OneLineText != text) continue;
                bool active = c.kind == "button" || c.kind == "toggle" || c.kind == "slider" || c.kind == "cell";
                if (active) { found = c; break; }
                if (found == null) found = c;
            }
            if (found == null) throw new ArgumentException("No control showing \"" + text + "\" was drawn in the last frame.", nameof(text));
            Click(found.rect.x + found.rect.width / 2f, found.rect.y + found.rect.height / 2f);
        }

        /// <summary>A press and a release at one point (GUI coordinates: origin top left), delivered in the next frame.</summary>
        public static void Click(float x, float y)
        {
            GUIHost.Queue(EventType.MouseDown, x, y);
            GUIHost.Queue(EventType.MouseUp, x, y);
        }

        /// <summary>A press at the first point and the release at the second, delivered in the next frame.</summary>
        public static void Drag(float x1, float y1, float x2, float y2)
        {
            GUIHost.Queue(EventType.MouseDown, x1, y1);
            GUIHost.Queue(EventType.MouseUp, x2, y2);
        }
    }
}
