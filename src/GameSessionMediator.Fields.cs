using UI;
using Twitch;
using strange.extensions.mediation.impl;

public partial class GameSessionMediator
{
	/// <summary>
	/// The injected type is ToggleUIVisibilitySignal, but the property is named
	/// HideGameSessionUISignal.
	/// </summary>
	[Inject]
	public ToggleUIVisibilitySignal HideGameSessionUISignal { get; set; }
	[Inject]
	public GameSessionStartedSignal GameSessionStartedSignal { get; set; }
}
