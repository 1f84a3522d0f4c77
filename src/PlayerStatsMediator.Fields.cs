using UnityEngine;
using UI;
using Twitch;

public partial class PlayerStatsMediator
{
	/// <summary>
	/// Injected by StrangeIoC after construction, so it is null inside a constructor.
	/// </summary>
	[Inject]
	public UI_PlayerStats view { get; set; }
}
