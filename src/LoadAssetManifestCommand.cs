/*
 * Loads the asset manifest while the overlay shows a connecting message. The command stays
 * retained until the manager reports back: success releases it, and failure shows a generic error
 * and cancels it.
 */
using Twitch;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using strange.extensions.command.impl;

public class LoadAssetManifestCommand : Command
{
	[Inject]
	public LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }

	public override void Execute()
	{
		// Retained because the manifest load finishes in a callback after Execute returns.
		this.Retain();
		this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
		{
			LargeLabel = LocDataManager.GetString(LocStrings.CONNECTING),
			SmallLabel = LocDataManager.GetString(LocStrings.CLIENT_ASSET_MANIFEST_LOAD),
			DebugLabel = "Loading Asset Manifest"
		});
		AssetManager.LoadAssetManifest(delegate
		{
			this.Release();
		}, delegate
		{
			this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
			{
				LargeLabel = "Error",
				SmallLabel = "Error",
				DebugLabel = "Could not load the asset manifest"
			});
			this.Cancel();
		});
	}
}
