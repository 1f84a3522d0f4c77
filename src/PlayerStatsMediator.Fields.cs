using UnityEngine;
using UI;
using Twitch;

public partial class PlayerStatsMediator
{
	[Inject]
	public Navigable view { get; set; }
}
