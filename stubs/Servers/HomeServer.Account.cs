// Stand-in server: the home server's account operations. A redeem code listed in the data adds its reward to the wallet,
// once an account; any other code is refused.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public partial class HomeServer
{
	// The game's code (Twitch.DataContracts.HomeServer.OpCode).
	const byte OpUseRedeemCode = 50;

	// UseRedeemCodeRequest (DataContract): 0 = RedeemCode. UseRedeemCodeResponse (CompactDataContract): parameter 0 =
	// { Loot } (LootPackage, compact: Coins, Credits, GXP, OXP, AvatarParts, WeaponXPs, Boosters, PWNs, Weapons).
	static void UseRedeemCode(ServerPeer peer, Account account, OperationRequest request)
	{
		string code = request[0] as string;
		ProfileData.CurrencyData reward = StandInServers.RedeemCode(code);
		string refusal = null;
		object[] changes = null;
		StandInServers.ProfileWire(account, p =>
		{
			if (reward == null) refusal = "No such code";
			else if (account.RedeemedCodes.Contains(code.ToUpperInvariant())) refusal = "The code was used already";
			if (refusal != null) return;
			account.RedeemedCodes.Add(code.ToUpperInvariant());
			p.Currency.Coins += reward.Coins;
			p.Currency.Credits += reward.Credits;
			p.Currency.GXP += reward.GXP;
			p.Currency.OXP += reward.OXP;
			changes = ChangeSet(p, ProfileCurrency);
		});
		Console.WriteLine("[home] redeem " + code + " by " + account.Profile.AccountName + ": " + (refusal ?? "done"));
		object[] loot = reward == null ? null : Wire.Loot(reward.Coins, reward.Credits, reward.GXP, reward.OXP);
		SendProfileChange(peer, OpUseRedeemCode, refusal, changes, new Dictionary<byte, object> { { 0, new object[] { loot } } });
	}
}
