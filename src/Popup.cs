/*
 * Draws a dropdown as a label. A mouse-down inside it opens a one-column selection grid over it,
 * and the next mouse-up closes it and returns true. The caller keeps showList and listEntry
 * between GUI calls through ref, so the same variables must be passed on every call.
 */
using System;
using UnityEngine;

public class Popup
{
    private static int popupListHash = "PopupList".GetHashCode();


    public static bool List(Rect position, ref bool showList, ref int listEntry, GUIContent buttonContent, GUIContent[] listContent, GUIStyle listStyle)
    {
        // Uses the built-in "button" and "box" styles for the label and backdrop.
        return List(position, ref showList, ref listEntry, buttonContent, listContent, "button", "box", listStyle);
    }


    public static bool List(Rect position, ref bool showList, ref int listEntry, GUIContent buttonContent, GUIContent[] listContent, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle)
    {
        int controlID = GUIUtility.GetControlID(popupListHash, FocusType.Passive);
        bool done = false;

        switch (Event.current.GetTypeForControl(controlID))
        {
            case EventType.MouseDown:
                if (position.Contains(Event.current.mousePosition))
                {
                    // Taking hotControl routes the following mouse-up to this control.
                    GUIUtility.hotControl = controlID;
                    showList = true;
                }
                break;
            case EventType.MouseUp:
                // Any mouse-up while open closes the list and reports true, even outside it, and
                // listEntry then keeps its current value.
                if (showList)
                    done = true;
                break;
        }


        GUI.Label(position, buttonContent, buttonStyle);

        if (showList)
        {
            // The list covers the label from its top edge, one row height per entry. For example,
            // 7 entries at 20 px give 140 px. listContent needs at least one entry.
            Rect listRect = new Rect(position.x, position.y, position.width, listStyle.CalcHeight(listContent[0], 1.0f) * listContent.Length);

            GUI.Box(listRect, string.Empty, boxStyle);
            // The grid is drawn before showList is cleared, so it still handles the closing
            // mouse-up and can change listEntry in that same event.
            listEntry = GUI.SelectionGrid(listRect, listEntry, listContent, 1, listStyle);
        }

        if (done)
            showList = false;


        return done; // true if the selection has been changed
    }

}
