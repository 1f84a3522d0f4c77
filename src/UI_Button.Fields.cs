using UnityEngine;

public partial class UI_Button
{
	public GUITexture background;
	public bool isHovered;
	public bool isPressed;
	public bool isSelected;
	public GUIText textField;
}
