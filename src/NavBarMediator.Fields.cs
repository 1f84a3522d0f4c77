using UnityEngine;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;
using Twitch.Client.Model.MainMenu;
using Twitch.Client.Shared.Model;

public partial class NavBarMediator
{
	public NavigableType current;
	[Inject]
	public Twitch.Client.Shared.Signals.GoToGameStateSignal GoToGameStateSignal { get; set; }
	public static NavBarMediator Instance;
	[Inject]
	public NavBar view { get; set; }
}
