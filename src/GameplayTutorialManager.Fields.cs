using strange.extensions.mediation.impl;
using IxroNix;
using Twitch;
using UnityEngine;

public partial class GameplayTutorialManager
{
	public GameplayTutorialStep CurrentStep;
	/// <summary>
	/// Static, so a single Instance is shared across the process and never serialized. It is null
	/// until assigned.
	/// </summary>
	public static GameplayTutorialManager Instance;
	public GameplayTutorialStep LastStep;
	[Inject]
	public GameSessionStartedSignal GameSessionStartedSignal { get; set; }
	[Inject]
	public PopupSignal PopupSignal { get; set; }
	public GameplayTutorialStep FirstStep;
	public GameplayTutorialUI UI;
}
