using strange.extensions.mediation.impl;
using Twitch;
using Twitch.DataContracts;
using Twitch.Shared;
using UI;

public partial class NavBarBoostersMediator
{
	/// <summary>
	/// Injected by StrangeIoC after construction, so it is null inside a constructor.
	/// </summary>
	[Inject]
	public UI_PlayerBoosters view { get; set; }
}
