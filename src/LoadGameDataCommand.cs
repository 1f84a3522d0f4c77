/*
 * Loads game data while the overlay shows a connecting message. Success releases the retained
 * command. Failure puts one message on the overlay and on the startup error panel when that
 * exists, then cancels.
 */
using Twitch;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using strange.extensions.command.impl;

public class LoadGameDataCommand : Command
{
	[Inject]
	public LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }

	public override void Execute()
	{
		// Retained because the load reports back through the callbacks below.
		this.Retain();
		this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
		{
			LargeLabel = LocDataManager.GetString(LocStrings.CONNECTING),
			SmallLabel = LocDataManager.GetString(LocStrings.CLIENT_GAME_DATA_LOAD),
			DebugLabel = "Loading Game Data"
		});
		GameDataManager.LoadGameData(delegate
		{
			this.Release();
		}, delegate
		{
			this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
			{
				LargeLabel = "Error",
				SmallLabel = "Failed to load game data",
				DebugLabel = "Failed to load game data"
			});
			// Without an error panel, only the overlay shows the failure.
			if (StartupErrorOverlay.instance != null)
			{
				StartupErrorOverlay.instance.ShowError("Failed to load game data", "ERROR", true);
			}
			this.Cancel();
		});
	}
}
