using UnityEngine;
using UI;
using Twitch;

public partial class RoundInfoMediator
{
	[Inject]
	public Navigable view { get; set; }
}
