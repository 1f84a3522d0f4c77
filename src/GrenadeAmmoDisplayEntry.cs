/*
 * Colors one grenade slot: available shows a white icon and a fully opaque line, while unavailable
 * dims both to the same hex color at alpha 0.25.
 */
using UnityEngine;
using IxroNix;

public partial class GrenadeAmmoDisplayEntry : MonoBehaviour
{           
    static Color COLOR_UNAVAILABLE = ColorTG.FromHex(0xFFB800, 0.25f);
    static Color COLOR_AVAILABLE = ColorTG.FromHex(0xFFB800, 1f);
    static Color COLOR_AVAILABLE_ICON = Color.white;

    public void SetAvailableState(bool state)
    {
        icon.color = (state) ? COLOR_AVAILABLE_ICON : COLOR_UNAVAILABLE;
        line.color = (state) ? COLOR_AVAILABLE : COLOR_UNAVAILABLE;
    }
}
