/*
 * Draws a GUI label with a black copy one pixel right and down beneath it, then restores
 * GUI.color.
 */
using UnityEngine;

public static class OnGUIUtilities
{
    public static void LabelWithShadow(Rect rect,string text)
    {
        Color c = GUI.color;
        GUI.color = Color.black;
        rect.x++;
        rect.y++;
        GUI.Label(rect, text);
        rect.x--;
        rect.y--;
        GUI.color = c;
        GUI.Label(rect, text);
    }
}
