using UnityEngine;

public partial class GameplayTutorialKeyDisplay
{
	public Color BackgroundPressedColor;
	public bool disabled;
	public KeyId Key;
}
