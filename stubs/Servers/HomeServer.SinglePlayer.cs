// Stand-in server: the home server's reward for an offline round against bots. The loot package that the client sends
// (its coins and GXP) goes to the account's wallet; the changed wallet goes to the client as a ProfileChange event.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public partial class HomeServer
{
	// The game's code (Twitch.DataContracts.HomeServer.OpCode).
	const byte OpGiveSinglePlayerReward = 24;

	// SinglePlayerRewardPackage (DataContract): 0 = Coins, 1 = GXP.
	static void GiveSinglePlayerReward(ServerPeer peer, Account account, OperationRequest request)
	{
		int coins = Convert.ToInt32(request[0] ?? 0), gxp = Convert.ToInt32(request[1] ?? 0);
		object[] changes = null;
		StandInServers.ProfileWire(account, p =>
		{
			p.Currency.Coins += coins;
			p.Currency.GXP += gxp;
			changes = ChangeSet(p, ProfileCurrency);
		});
		Console.WriteLine("[home] single-player reward " + coins + " coins, " + gxp + " GXP for " + account.Profile.AccountName);
		SendProfileChange(peer, OpGiveSinglePlayerReward, null, changes);
	}
}
