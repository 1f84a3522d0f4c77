using UnityEngine;
using UI;
using Twitch;

public partial class RoundInfoMediator
{
	/// <summary>
	/// Set by the injector when the mediator is created, and null before that.
	/// </summary>
	[Inject]
	public UI_RoundInfo view { get; set; }
}
