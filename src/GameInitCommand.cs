/*
 * Prepares the runtime before startup continues. It blanks the overlay labels apart from a debug
 * label, routes Unity log messages to ExternalService and registers each custom type with Photon.
 * Everything runs synchronously, so the command finishes without Retain.
 */
using Twitch.Client.Shared.Service;
using strange.extensions.command.impl;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Twitch.DataContracts;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using IxroNix;
using UnityEngine;

public class GameInitCommand : Command
{
	#region Properties

	[Inject]
	public LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }
	
	[Inject]
	public LoadingOverlayShowLogoSignal LoadingOverlayShowLogoSignal { get; set; }

	#endregion

	#region Public Methods

	public override void Execute()
	{
		LoadingOverlaySetDataSignal.Dispatch(
			new LoadingOverlayData
			{
				LargeLabel = string.Empty,
				SmallLabel = string.Empty,
				DebugLabel = "Starting Up"
			}
		);

		// Let the game logic handle exceptions
		Application.RegisterLogCallback(ExternalService.HandleUnityLog);

		// Photon registrations
		List<CustomPhotonTypes> typeRegistrations = CustomPhotonTypes.GetTypesToRegister();
		foreach (CustomPhotonTypes val in typeRegistrations)
		{
			// Method-group conversion wraps each function's Invoke in Photon's own delegate types,
			// which RegisterType requires.
			SerializeMethod serMethod = val.SerializeFunction.Invoke;
			DeserializeMethod dSerMethod = val.DeserializeFunction.Invoke;
			PhotonPeer.RegisterType(val.Type, val.TypeCode, serMethod, dSerMethod);
		}
	}

	#endregion
}
