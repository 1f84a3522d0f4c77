/*
 * Drives the loading overlay while asset updates are applied. Execute retains the command and
 * shows the starting overlay. The private callbacks then refresh it with per-asset progress,
 * report a failed asset, or ask for a restart. The command stays retained until OnFinishedCallback
 * releases it or OnErrorCallback cancels it, so the command flow waits for one of those outcomes.
 */
using Twitch;
using Twitch.Client.Shared.Signals;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using strange.extensions.command.impl;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Model.Popup;

public class ApplyAssetManifestCommand : Command
{

	[Inject]
	public LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }

    [Inject]
    public ExitGameSignal ExitGameSignal { get; set; }

    [Inject]
    public RestartGameSignal RestartGameSignal { get; set; }

    [Inject]
    public PopupSignal PopupSignal { get; set; }

	public override void Execute()
	{
		// Retain keeps the command alive after Execute returns, so a later callback can end it
		// with Release or Cancel.
		Retain();
		
		// Show loading overlay
        LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
            {
                LargeLabel = LocDataManager.GetString(LocStrings.LoadingOverlayLarge),
                SmallLabel = LocDataManager.GetString(LocStrings.LoadingOverlaySmall),
                DebugLabel = "Determining Updates"
            });
	}
	
	private void OnFinishedCallback()
	{
		// Release ends the retained command normally and lets the command flow continue.
		Release();
	}

	private void OnErrorCallback(string assetName)
	{
        LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
            {
                LargeLabel = "Error",
                SmallLabel = "Failed to patch asset: " + assetName,
                DebugLabel = "Failed to patch asset: " + assetName
            });
		// Cancel ends the command as failed, unlike Release. It runs only after the error text is
		// on the overlay, so that text stays visible.
		Cancel();
	}
	
	private void OnProgressCallback(AssetManager.UpdateProgress updateProgress)
	{	
		// AssetProgress is a 0 to 1 fraction scaled to a truncated whole percent. For example,
		// 0.437 gives (int)43.7, which is 43.
		var labelSmall = LocDataManager.FormatString(LocStrings.LoadingOverlayDownloaded, (int)(updateProgress.AssetProgress * 100f), 
			updateProgress.AssetIndex, updateProgress.TotalAssets);
		// The debug label repeats the same numbers and adds the asset's relative path.
		var labelDebug = string.Format("Downloading Update ({0}%, {1} of {2}) - Asset: {3}", (int)(updateProgress.AssetProgress * 100f), 
			updateProgress.AssetIndex, updateProgress.TotalAssets, updateProgress.AssetEntry.RelPath);
        LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
            {
                LargeLabel = LocDataManager.GetString(LocStrings.LoadingOverlayLarge),
                SmallLabel = labelSmall,
                DebugLabel = labelDebug,
                Percentage = updateProgress.TotalProgress
            });
		
	}
	
	private void OnNeedsPatchCallback()
	{
        // The restart popup has an empty title. Its single button exits the game through
        // ExitGameSignal rather than restarting in place.
        PopupSignal.Dispatch(new ErrorDialogData()
        {
            TitleText = string.Empty,
            BodyText = LocDataManager.GetString(LocStrings.NeedsRestartMessage),
            OkButtonText = LocDataManager.GetString(LocStrings.PopupRestart),
            Callback = (obj) => { ExitGameSignal.Dispatch(); }
        }, true);
	}
}
