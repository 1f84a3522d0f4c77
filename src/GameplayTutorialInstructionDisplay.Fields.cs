using UnityEngine;

public partial class GameplayTutorialInstructionDisplay
{
	public float FadeDuration;
	public float fadeEndsAt;
	public bool fadingIn;
	public bool inited;
	public UISprite Background;
	/// <summary>
	/// Private and not serialized, so it starts at 0 until code sets it.
	/// </summary>
	private float inverseFadeDuration;
}
