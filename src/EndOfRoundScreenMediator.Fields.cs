using Twitch.Client.Shared.Model;
using Twitch.DataContracts;
using UnityEngine;
using Twitch;
using UI;

public partial class EndOfRoundScreenMediator
{
	[Inject]
	public Navigable view { get; set; }
}
