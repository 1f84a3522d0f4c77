/*
 * Shows the anti-cheat startup message and holds the command retained for 2 seconds. When the
 * delay ends it clears IsInStartup and releases.
 */
using Twitch.DataContracts;
using Twitch.Shared;
using Twitch.Client.Shared.Signals;
using strange.extensions.command.impl;
using IxroNix;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Service;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using EasyAntiCheat.Client;

public class InitAntiCheatCommand : Command
{
	/// <summary>
	/// Public and static so other code can check whether this 2-second startup window is still
	/// open; Execute sets it true again each time it runs.
	/// </summary>
	public static bool IsInStartup = true;
	#region Properties

	[Inject]
	public LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }

	#endregion

	#region Public Methods
	public override void Execute()
	{
		IsInStartup = true;

		LoadingOverlaySetDataSignal.Dispatch(
			new LoadingOverlayData
			{
				LargeLabel = LocDataManager.GetString(Twitch.LocStrings.CONNECTING),
				SmallLabel = LocDataManager.GetString(Twitch.LocStrings.CHECKING_EAC_STARTUP)
			}
		);

		Retain();

		UtilityTG.StartCoroutine(
			UtilityTG.DelayedInvoke(2.0f, delegate()
			{
				IsInStartup = false;
				Release();
			})
		);
	}
	#endregion
}
