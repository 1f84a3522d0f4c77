/*
 * Downloads the localized sound pack, updating the overlay with progress, and retries once with
 * the default locale on failure. Each attempt takes a progress callback, a success callback that
 * releases the retained command, and a failure callback. The first attempt's failure starts
 * TryDefault; the second attempt's failure reports the error on the overlay and the startup panel
 * and cancels. The overlay's large label stays on the localized connecting text, even though the
 * small label first reuses the loc-file string.
 */
using Twitch;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using UnityEngine;
using strange.extensions.command.impl;

public class LoadLocSoundPackCommand : Command
{
	[Inject]
	public LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }

	public override void Execute()
	{
		this.Retain();
		this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
		{
			LargeLabel = LocDataManager.GetString(LocStrings.CONNECTING),
			SmallLabel = LocDataManager.GetString(LocStrings.CLIENT_LOC_FILE_LOAD),
			DebugLabel = "Loading Localized Sounds"
		});
		LocSoundPack.LoadSoundPack(delegate
		{
			// The percentage is truncated, not rounded: a LoadedPercentage of 0.437 gives
			// (int)43.7 = 43.
			string smallLabel = LocDataManager.FormatString(LocStrings.CLIENT_DOWNLOADING_PERCENTAGE, new object[]
			{
				(int)(LocSoundPack.LoadedPercentage * 100f)
			});
			string debugLabel = string.Format("Downloading Sound Pack Bundle: {0}%", (int)(LocSoundPack.LoadedPercentage * 100f));
			// Percentage passes the raw 0-to-1 fraction, while the labels show it as a whole
			// percent.
			this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
			{
				LargeLabel = LocDataManager.GetString(LocStrings.CONNECTING),
				SmallLabel = smallLabel,
				DebugLabel = debugLabel,
				Percentage = LocSoundPack.LoadedPercentage
			});
		}, delegate
		{
			this.Release();
		}, delegate
		{
			// Failure of the current locale is silent; only the default-locale attempt can cancel.
			this.TryDefault();
		}, null);
	}

	/// <summary>
	/// Fallback attempt with the same progress handling, bound to the default locale.
	/// </summary>
	private void TryDefault()
	{
		LocSoundPack.LoadSoundPack(delegate
		{
			string smallLabel = LocDataManager.FormatString(LocStrings.CLIENT_DOWNLOADING_PERCENTAGE, new object[]
			{
				(int)(LocSoundPack.LoadedPercentage * 100f)
			});
			string debugLabel = string.Format("Downloading Sound Pack Bundle: {0}%", (int)(LocSoundPack.LoadedPercentage * 100f));
			this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
			{
				LargeLabel = LocDataManager.GetString(LocStrings.CONNECTING),
				SmallLabel = smallLabel,
				DebugLabel = debugLabel,
				Percentage = LocSoundPack.LoadedPercentage
			});
		}, delegate
		{
			this.Release();
		}, delegate
		{
			this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
			{
				LargeLabel = "Error",
				SmallLabel = "Could not load the Loc Sounds file",
				DebugLabel = "Could not load the Loc Sounds file"
			});
			if (StartupErrorOverlay.instance != null)
			{
				StartupErrorOverlay.instance.ShowError("Could not load the Loc Sounds file", "ERROR", true);
			}
			this.Cancel();
		}, LocDataManager.DefaultLocale);
	}
}
