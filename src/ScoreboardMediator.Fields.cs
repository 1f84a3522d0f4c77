using UnityEngine;
using Twitch;

public partial class ScoreboardMediator
{
	/// <summary>
	/// Set by the injector when the mediator is created, and null before that.
	/// </summary>
	[Inject]
	public UI_InGameScoreboard view { get; set; }
}
