/*
 * Loads localization data for the current locale. If that fails, it retries once with the default
 * locale. The command stays retained across both attempts: either success releases it, and only a
 * failure of the default attempt shows the error on the overlay and the startup panel and cancels.
 */
using Twitch;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using UnityEngine;
using strange.extensions.command.impl;

public class LoadLocDataCommand : Command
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
			DebugLabel = "Loading Localization Data"
		});
		// The null locale argument is contrasted with TryDefaultLocFile, which passes
		// LocDataManager.DefaultLocale.
		LocDataManager.LoadLocData(delegate
		{
			this.Release();
		}, delegate
		{
			// The first failure is not reported; the fallback attempt decides the outcome.
			this.TryDefaultLocFile();
		}, null);
	}

	/// <summary>
	/// Second and last attempt; no further fallback follows it.
	/// </summary>
	private void TryDefaultLocFile()
	{
		LocDataManager.LoadLocData(delegate
		{
			this.Release();
		}, delegate
		{
			this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
			{
				LargeLabel = "Error",
				SmallLabel = "Could not load the Loc file",
				DebugLabel = "Could not load the Loc file"
			});
			if (StartupErrorOverlay.instance != null)
			{
				StartupErrorOverlay.instance.ShowError("Could not load the Loc file", "ERROR", true);
			}
			this.Cancel();
		}, LocDataManager.DefaultLocale);
	}
}
