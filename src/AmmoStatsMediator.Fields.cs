using strange.extensions.mediation.impl;
using UnityEngine;
using Twitch;

public partial class AmmoStatsMediator
{
	/// <summary>
	/// Set by StrangeIoC property injection after construction, so it is still null inside the
	/// constructor.
	/// </summary>
	[Inject]
	public UI_AmmoStats view { get; set; }
}
