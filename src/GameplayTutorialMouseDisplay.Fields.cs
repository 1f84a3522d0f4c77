using UnityEngine;

public partial class GameplayTutorialMouseDisplay
{
	public Color BackgroundPressedColor;
	public bool disabled;
}
