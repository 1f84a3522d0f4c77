using UnityEngine;

public partial class UI_SettingsTabButton
{
	/// <summary>
	/// HoverObject is a whole GameObject, while HighlightBackground is a sprite component.
	/// </summary>
	public GameObject HoverObject;
	public UISlicedSprite HighlightBackground;
}
