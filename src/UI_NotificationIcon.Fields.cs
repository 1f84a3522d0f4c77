using UnityEngine;

public partial class UI_NotificationIcon
{
	public GUITexture background;
	public float horizPadding;
	public GUIText numberText;
	public UI_Element UIElement;
}
