using UnityEngine;

public partial class GameplayTutorialTextInstructionDisplay
{
	/// <summary>
	/// Defaults to (0, 0) until assigned.
	/// </summary>
	public Vector2 padding;
	public string pendingText;
	public UILabel BodyField;
}
