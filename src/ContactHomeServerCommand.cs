/*
 * Connects the client to a home server after resetting any previous session. Execute clears popups
 * and pending responses and disconnects the client. It then asks AssetManager to check for
 * required updates, and only inside that check's first callback calls
 * HomeServerManager.FindAndConnect. A successful connection sends the game to the tutorial or the
 * main menu and releases the command. Every error path shows a warning on both overlays and
 * cancels.
 */
using Twitch.Client.Shared;
using strange.extensions.command.impl;
using UnityEngine;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using Twitch.Client.Shared.Signals;
using IxroNix;

public class ContactHomeServerCommand : Command
{
	#region Properties

	[Inject]
	public HomeServerManager HomeServerManager { get; set; }

	[Inject]
	public GoToGameStateSignal GoToGameStateSignal { get; set; }

	[Inject]
	public LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }

	#endregion

	#region Public Methods

	public override void Execute()
	{
		Debug.Log("Contacting Home Server (ContactHomeServerCommand)");

		// Held until one of the nested callbacks calls Release or Cancel.
		Retain();

		if (PopupLayerMediator.veryNiceInstance != null)
		{
			PopupLayerMediator.veryNiceInstance.ClearAllPopups();
		}

		HomeServerManager.ClearWaitingResponses();

		// global:: is needed because the injected property named HomeServerManager hides the type,
		// so the static Client must be reached through the type itself.
		global::HomeServerManager.Client.Disconnect();

		LoadingOverlaySetDataSignal.Dispatch(
			new LoadingOverlayData
			{
				LargeLabel = LocDataManager.GetString(Twitch.LocStrings.CONNECTING),
				SmallLabel = LocDataManager.GetString(Twitch.LocStrings.CHECKING_FOR_UPDATES),
			}
		);

		// The first delegate carries the rest of the startup; the next takes an error string, and
		// the last two report a generic cannot-connect message. Every failure ends in Cancel.
		AssetManager.CheckForRequiredUpdates(
			delegate()
			{
				LoadingOverlaySetDataSignal.Dispatch(
					new LoadingOverlayData
					{
						LargeLabel = LocDataManager.GetString(Twitch.LocStrings.CONNECTING),
						SmallLabel = LocDataManager.GetString(Twitch.LocStrings.FINDING_SERVERS),
					}
				);
				HomeServerManager.FindAndConnect(
					delegate ()
					{
						// Defaults to true, so a player with no saved flag is sent to the
						// tutorial.
						bool needTutorial = PlayerPrefsTG.GetBool("NeedsGameplayTutorial", true);
						if (needTutorial)
						{
							GoToGameStateSignal.Dispatch(new GameStateTutorialData());
						}
						else
						{
							GoToGameStateSignal.Dispatch(new GameStateMainMenuData());
						}
						// Release comes after the state change has been dispatched.
						Release();
					},
					(progress) =>
					{
						LoadingOverlaySetDataSignal.Dispatch(
							new LoadingOverlayData
							{
								LargeLabel = LocDataManager.GetString(Twitch.LocStrings.CONNECTING),
								SmallLabel = LocDataManager.GetString(Twitch.LocStrings.FINDING_SERVERS),
							}
						);
					},
					(err) =>
					{
						Debug.LogErrorFormat("Failed HSM_FAC: {0}", err);
						// The raw error string is shown in both the small and debug labels.
						LoadingOverlaySetDataSignal.Dispatch(
							new LoadingOverlayData
							{
								LargeLabel = LocDataManager.GetString(Twitch.LocStrings.WARNING),
								SmallLabel = err,
								DebugLabel = err,
							}
						);
						if (StartupErrorOverlay.instance != null)
						{
							StartupErrorOverlay.instance.ShowError(err, "ERROR");
						}
						Cancel();
					}
				);
			},
			(err) =>
			{
				LoadingOverlaySetDataSignal.Dispatch(
					new LoadingOverlayData
					{
						LargeLabel = LocDataManager.GetString(Twitch.LocStrings.WARNING),
						SmallLabel = err,
						DebugLabel = err,
					}
				);
				if (StartupErrorOverlay.instance != null)
				{
					StartupErrorOverlay.instance.ShowError(err, "ERROR");
				}
				Cancel();
			},
			() =>
			{
				LoadingOverlaySetDataSignal.Dispatch(
					new LoadingOverlayData
					{
						LargeLabel = LocDataManager.GetString(Twitch.LocStrings.WARNING),
						SmallLabel = LocDataManager.GetString(Twitch.LocStrings.CANT_CONNECT_TO_SERVER),
					}
				);
				if (StartupErrorOverlay.instance != null)
				{
					StartupErrorOverlay.instance.ShowError(LocDataManager.GetString(Twitch.LocStrings.CANT_CONNECT_TO_SERVER), "ERROR");
				}
				Cancel();
			},
			() =>
			{
				LoadingOverlaySetDataSignal.Dispatch(
					new LoadingOverlayData
					{
						LargeLabel = LocDataManager.GetString(Twitch.LocStrings.WARNING),
						SmallLabel = LocDataManager.GetString(Twitch.LocStrings.CANT_CONNECT_TO_SERVER),
					}
				);
				if (StartupErrorOverlay.instance != null)
				{
					StartupErrorOverlay.instance.ShowError(LocDataManager.GetString(Twitch.LocStrings.CANT_CONNECT_TO_SERVER), "ERROR");
				}
				Cancel();
			}
		);
	}

	#endregion
}
