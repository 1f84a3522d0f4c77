using UnityEngine;

public partial class UI_Button
{
	public GUITexture background;
	public Texture DefaultTexture;
	public Texture HoverTexture;
	public Texture DownTexture;
	public Texture SelectedTexture;
	public Texture DisabledTexture;
	public float DisabledTextAlpha;
	public bool isHovered;
	public bool isPressed;
	public bool isSelected;
	public GUIText textField;
}
