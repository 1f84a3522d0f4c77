using strange.extensions.mediation.impl;
using IxroNix;
using Twitch;
using UnityEngine;

public partial class GameplayTutorialManager
{
	public GameplayTutorialStep CurrentStep;
	public static GameplayTutorialManager Instance;
	public GameplayTutorialStep LastStep;
}
