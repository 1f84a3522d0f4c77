/*
 * Loads the filtered-names list while the overlay shows a connecting message. Success releases the
 * retained command. Failure shows the same message on both the overlay and the startup error
 * panel, when that panel exists, and then cancels.
 */
using Twitch;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using strange.extensions.command.impl;

public class LoadFilteredNamesCommand : Command
{
	[Inject]
	public LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }

	public override void Execute()
	{
		// Retained until one of the load callbacks below finishes the command.
		this.Retain();
		this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
		{
			LargeLabel = LocDataManager.GetString(LocStrings.CONNECTING),
			SmallLabel = LocDataManager.GetString(LocStrings.CLIENT_FILTERED_NAMES_LOAD),
			DebugLabel = "Loading Filtered Names"
		});
		FilteredWordManager.LoadFilteredNames(delegate
		{
			this.Release();
		}, delegate
		{
			this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
			{
				LargeLabel = "Error",
				SmallLabel = "Could not load the Filtered names",
				DebugLabel = "Could not load the Filtered names"
			});
			// The error panel is optional; without it, only the overlay shows the failure.
			if (StartupErrorOverlay.instance != null)
			{
				StartupErrorOverlay.instance.ShowError("Could not load the Filtered names", "ERROR", true);
			}
			this.Cancel();
		});
	}
}
