using UnityEngine;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;
using Twitch.Client.Model.MainMenu;
using Twitch.Client.Shared.Model;

public partial class NavBarMediator
{
	public NavigableType current;
	/// <summary>
	/// This signal is named by its full namespace, unlike the others here.
	/// </summary>
	[Inject]
	public Twitch.Client.Shared.Signals.GoToGameStateSignal GoToGameStateSignal { get; set; }
	/// <summary>
	/// Static: one reference for all NavBarMediator objects, so a later assignment replaces an
	/// earlier one.
	/// </summary>
	public static NavBarMediator Instance;
	[Inject]
	public NavBar view { get; set; }
	[Inject]
	public NavigationSignal NavigationSignal { get; set; }
	[Inject]
	public PopupSignal PopupSignal { get; set; }
	[Inject]
	public ProfileUpdatedSignal ProfileUpdatedSignal { get; set; }
	[Inject]
	public RequestUpdateWalletSignal RequestUpdateWalletSignal { get; set; }
	[Inject]
	public RequestUpdateAccountNameSignal RequestUpdateAccountNameSignal { get; set; }
	[Inject]
	public UpdateAccountNameSignal UpdateAccountNameSignal { get; set; }
	[Inject]
	public UpdateWalletSignal UpdateWalletSignal { get; set; }
}
