using strange.extensions.mediation.impl;
using UnityEngine;

public partial class GameplayTutorialDialogStep
{
	/// <summary>
	/// Body, button and title are set separately, and none falls back to another here.
	/// </summary>
	public Twitch.LocStrings DialogBodyLocId;
	public Twitch.LocStrings DialogButtonLocId;
	public Twitch.LocStrings DialogTitleLocId;
}
