// Stand-in server: the home server's tutorial operations. The crafting tutorial's craft fuses the sacrifice part into the
// base part of the same slot for free, once, while the account's NeedsCraftingTutorial flag is set; a profile flag is
// kept in the profile's Tracking flags. The changed parts of the profile go to the client as a ProfileChange event.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public partial class HomeServer
{
	// The game's codes (Twitch.DataContracts.HomeServer.OpCode).
	const byte OpCraftAvatarTutorial = 17, OpSetProfileFlag = 43;

	// CraftAvatarRequest (DataContract): 0 = AvatarPartAIndex, 1 = AvatarPartBIndex. CraftAvatarResponse: 0 = Result, 1 = ResultItemIndex.
	static void CraftAvatarTutorial(ServerPeer peer, Account account, OperationRequest request)
	{
		Craft(peer, account, request, true);
	}

	// SetProfileFlagRequest (DataContract): 0 = Name, 1 = Value.
	static void SetProfileFlag(ServerPeer peer, Account account, OperationRequest request)
	{
		string name = request[0] as string, value = request[1] as string;
		if (string.IsNullOrEmpty(name))
		{
			peer.SendResponse(OpSetProfileFlag, ReturnRefused, new Dictionary<byte, object>(), "No flag name");
			return;
		}
		object[] changes = null;
		StandInServers.ProfileWire(account, p =>
		{
			p.Tracking.Flags[name] = value ?? string.Empty;
			changes = ChangeSet(p, ProfileTracking);
		});
		Console.WriteLine("[home] flag " + name + " = " + value + " for " + account.Profile.AccountName);
		SendProfileChange(peer, OpSetProfileFlag, null, changes);
	}
}
