using UnityEngine;

public partial class GameplayTutorialKeyDisplay
{
	public Color BackgroundPressedColor;
	public bool disabled;
	public KeyId Key;
	public UISprite Background;
	public Color BackgroundDisabledColor;
	public UILabel KeyField;
	public UILabel LabelField;
	public bool DisableOnPress;
	/// <summary>
	/// Private and not serialized, so it is (0, 0, 0, 0) until code stores a color.
	/// </summary>
	private Color startingColor;
}
