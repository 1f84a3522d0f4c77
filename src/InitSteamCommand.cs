/*
 * Starts Steam as a startup step: shows a connecting message, sets the app ID, makes sure the
 * Steam manager exists and routes later join requests to the home server. The command stays
 * retained until Steam's state decides it. If Steam is not initialized, the recorded startup
 * error, or "unknown err", goes to both the overlay and the error panel and the command cancels;
 * otherwise it releases so the sequence moves on.
 */
using Steamworks;
using Twitch;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using UnityEngine;
using UnityEngine.Events;
using strange.extensions.command.impl;
using Twitch.Client.Shared;

public class InitSteamCommand : Command
{
	[Inject]
	public LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }

	public override void Execute()
	{
		// Retained so that finishing depends on the Cancel or Release below, not on Execute
		// returning.
		this.Retain();
		Debug.LogFormat("Initializing Steam", new object[0]);
		this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
		{
			LargeLabel = LocDataManager.GetString(LocStrings.CONNECTING),
			SmallLabel = LocDataManager.GetString(LocStrings.STEAM_INITIALIZING)
		});
		SteamManager.SetSteamAppID(622170u);
		SteamManager.AssertInstance();
		// Join requests can arrive at any later time. Only the connect string is forwarded, the
		// Steam ID is ignored, and the request is dropped if no home server manager exists then.
		SteamManager.Instance.OnJoinRequestedEvent.AddListener(delegate(CSteamID id, string str)
		{
			if (HomeServerManager.Instance != null)
			{
				HomeServerManager.Instance.JoinFriendViaRichPresenceConnectString(str);
			}
		});
		if (!SteamManager.Instance.SteamIsInitialized)
		{
			string error = (!SteamManager.Instance.StartupError.HasValue) ? "unknown err" : SteamManager.Instance.StartupError.Value.ToString();
			this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
			{
				LargeLabel = LocDataManager.GetString(LocStrings.ERROR_STEAM_OVERLAY_FAILED_TO_INSTALLED_1),
				SmallLabel = LocDataManager.FormatString(LocStrings.ERROR_STEAM_INIT_FAILED, new object[]
				{
					error
				})
			});
			if (StartupErrorOverlay.instance != null)
			{
				StartupErrorOverlay.instance.ShowError(LocDataManager.FormatString(LocStrings.ERROR_STEAM_INIT_FAILED, new object[]
				{
					error
				}), "ERROR", false);
			}
			this.Cancel();
		}
		else
		{
			this.Release();
		}
	}
}
