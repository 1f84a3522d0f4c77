using UnityEngine;

public partial class GameplayTutorialSuccessDisplay
{
	/// <summary>
	/// hideAt and SecondsToShow are floats that start at 0 until assigned.
	/// </summary>
	public float hideAt;
	public float SecondsToShow;
	public AudioItem Sound;
	public UISprite ThumbsUp;
}
