/*
 * Loads the filtered-words list and logs the step externally first, then shows a connecting
 * message. Success releases the retained command. Failure puts the same message on the overlay
 * and, if present, on the startup error panel before it cancels.
 */
using Twitch;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using UnityEngine;
using strange.extensions.command.impl;

public class LoadFilteredWordsCommand : Command
{
	[Inject]
	public LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }

	public override void Execute()
	{
		// Retained until one of the callbacks passed to LoadFilteredWords finishes the command.
		this.Retain();
		LoggingUtilities.ExternalLog("LoadFilteredWordsCommand");
		this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
		{
			LargeLabel = LocDataManager.GetString(LocStrings.CONNECTING),
			SmallLabel = LocDataManager.GetString(LocStrings.CLIENT_FILTERED_WORDS_LOAD),
			DebugLabel = "Loading Filtered Words"
		});
		FilteredWordManager.LoadFilteredWords(delegate
		{
			this.Release();
		}, delegate
		{
			this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
			{
				LargeLabel = "Error",
				SmallLabel = "Could not load the Filtered words",
				DebugLabel = "Could not load the Filtered words"
			});
			// The panel may not exist yet; in that case, only the overlay reports the failure.
			if (StartupErrorOverlay.instance != null)
			{
				StartupErrorOverlay.instance.ShowError("Could not load the Filtered words", "ERROR", true);
			}
			this.Cancel();
		});
	}
}
