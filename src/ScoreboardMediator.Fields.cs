using UnityEngine;
using Twitch;

public partial class ScoreboardMediator
{
	[Inject]
	public Navigable view { get; set; }
}
