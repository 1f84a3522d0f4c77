using UnityEngine;

public partial class GameplayTutorialHealthDisplay
{
	/// <summary>
	/// barWidth starts at 0, and nothing here reads it from Bar.
	/// </summary>
	public float barWidth;
	public UISprite Bar;
	public UILabel HealthField;
}
