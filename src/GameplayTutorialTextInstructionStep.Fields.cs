using UnityEngine;

public partial class GameplayTutorialTextInstructionStep
{
	/// <summary>
	/// Defaults to the enum's zero member until assigned.
	/// </summary>
	public Twitch.LocStrings LocId;
}
