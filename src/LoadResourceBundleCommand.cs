/*
 * Sets up input, then loads the resource bundle only in the editor or web player; a standalone
 * build releases at once and shows nothing. When the bundle loads, the overlay shows locating text
 * and then the download percentage from each progress callback. Success releases the retained
 * command. Failure shows the error on the overlay and on the startup panel if present, then
 * cancels.
 */
using Twitch;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using UnityEngine;
using strange.extensions.command.impl;

public class LoadResourceBundleCommand : Command
{
	[Inject]
	public LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }

	public override void Execute()
	{
		this.Retain();
		LoggingUtilities.ExternalLog("LoadResourceBundleCommand");
		// Input setup runs before the platform check, so it happens on every platform.
		InputManager.Init();
		// Standalone builds skip the bundle download entirely.
		if (!Application.isEditor && !Application.isWebPlayer)
		{
			this.Release();
		}
		else
		{
			this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
			{
				LargeLabel = LocDataManager.GetString(LocStrings.CONNECTING),
				SmallLabel = LocDataManager.GetString(LocStrings.CLIENT_DOWNLOADING_GAME_RESOURCES),
				DebugLabel = "Locating Resource Bundle"
			});
			ResourceBundle.LoadResourceBundle(delegate
			{
				// LoadedPercentage is a fraction that is scaled and truncated; 0.999 shows as 99
				// until loading completes.
				string smallLabel = LocDataManager.FormatString(LocStrings.CLIENT_DOWNLOADING_PERCENTAGE, new object[]
				{
					(int)(ResourceBundle.LoadedPercentage * 100f)
				});
				string debugLabel = string.Format("Downloading Resource Bundle: {0}%", (int)(ResourceBundle.LoadedPercentage * 100f));
				this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
				{
					LargeLabel = LocDataManager.GetString(LocStrings.CONNECTING),
					SmallLabel = smallLabel,
					DebugLabel = debugLabel,
					Percentage = ResourceBundle.LoadedPercentage
				});
			}, delegate
			{
				this.Release();
			}, delegate
			{
				this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
				{
					LargeLabel = "Error",
					SmallLabel = "Could not load the Resources bundle",
					DebugLabel = "Could not load the Resources bundle"
				});
				// The third ShowError argument is true here, as in the other load failures, while
				// the Steam failure passes false.
				if (StartupErrorOverlay.instance != null)
				{
					StartupErrorOverlay.instance.ShowError("Could not load the Resources bundle", "ERROR", true);
				}
				this.Cancel();
			});
		}
	}
}
