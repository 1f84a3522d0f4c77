using UI;
using Twitch;
using strange.extensions.mediation.impl;

public partial class GameSessionMediator
{
	[Inject]
	public HideGameSessionUISignal HideGameSessionUISignal { get; set; }
	[Inject]
	public GameSessionStartedSignal GameSessionStartedSignal { get; set; }
}
