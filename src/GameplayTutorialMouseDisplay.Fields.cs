using UnityEngine;

public partial class GameplayTutorialMouseDisplay
{
	public Color BackgroundPressedColor;
	public bool disabled;
	public MouseButtonType Type;
	public UISprite Background;
	public Color BackgroundDisabledColor;
	public UILabel LabelField;
	/// <summary>
	/// Private and not serialized, so it is (0, 0, 0, 0) until code stores a color.
	/// </summary>
	private Color startingColor;
}
