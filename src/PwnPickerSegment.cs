using UnityEngine;
using IxroNix;

public partial class PwnPickerSegment : MonoBehaviour
{
    static Color COLOR_SELECTED = ColorTG.FromHex(0xF5AF27, 1f);
    static Color COLOR_EQUIPPED = ColorTG.FromHex(0xFF6F23, 1f);
    static Color COLOR_DEFAULT = ColorTG.FromHex(0xFFFFFF, 0.5f);
    static Color COLOR_BG_DEFAULT = ColorTG.FromHex(0x000000, 0.5f);
    static Color COLOR_BG_EQUIPPED = ColorTG.FromHex(0xFF6F23, 0.5f);
    
    public int EquipIndex
    {
        get { return equipIndex; }
    }
    
    public void Init(int equipIndex)
    {
        this.equipIndex = equipIndex;
        icon.texture = null;
        icon.gameObject.SetActive(false);
    }

    public void SetTexture(Texture2D texture)
    {
        icon.texture = texture;
        icon.gameObject.SetActive(texture != null);
    }
    
    /// <summary>
    /// Selection colour takes priority over equipped colour for the inner graphic.
    /// </summary>
    public void SetSelection(bool state)
    {
        isSelected = state;
        inner.color = state ? COLOR_SELECTED : isEquipped ? COLOR_EQUIPPED : COLOR_DEFAULT;
    }

    /// <summary>
    /// Equipping overrides the selection colour; unequipping brings it back.
    /// </summary>
    public void SetEquipped(bool state)
    {
        isEquipped = state;
        if (state)
        {
            inner.color = COLOR_EQUIPPED;
            background.color = COLOR_BG_EQUIPPED;
        }
        else
        {
            inner.color = isSelected ? COLOR_SELECTED : COLOR_DEFAULT;
            background.color = COLOR_BG_DEFAULT;
        }
    }
}
