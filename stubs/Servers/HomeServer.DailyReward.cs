// Stand-in server: the home server's daily reward. The first CheckRetentionAwards of an account on a day (UTC) grants the
// game data's LootReceived award (its RewardCoins and RewardGXP go to the wallet); any later one that day grants nothing.
// The settings' dailyReward switches the reward off (false).
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Newtonsoft.Json.Linq;

public partial class HomeServer
{
	// The game's codes (Twitch.DataContracts.HomeServer.OpCode, GameplayAwardCodes.LootReceived).
	const byte OpCheckRetentionAwards = 14;
	const int AwardLootReceived = 50;

	// No request body. CheckRetentionAwardsResponse (CompactDataContract): parameter 0 = { Awards [ { First (the award
	// code), Second (LootPackage, compact: Coins, Credits, GXP, OXP, AvatarParts, WeaponXPs, Boosters, PWNs, Weapons) } ] }.
	static void CheckRetentionAwards(ServerPeer peer, Account account, OperationRequest request)
	{
		JObject award = StandInServers.GameData["GameplayAwards"] is JArray awards
			? awards.OfType<JObject>().FirstOrDefault(a => (string)a["AwardCode"] == "LootReceived") : null;
		int coins = (int?)award?["RewardCoins"] ?? 0, gxp = (int?)award?["RewardGXP"] ?? 0;
		DateTime today = DateTime.UtcNow.Date;
		object[] changes = null;
		List<object> granted = new List<object>();
		StandInServers.ProfileWire(account, p =>
		{
			if (!StandInServers.Settings.dailyReward || award == null || account.LastDailyReward == today) return;
			account.LastDailyReward = today;
			p.Currency.Coins += coins;
			p.Currency.GXP += gxp;
			changes = ChangeSet(p, ProfileCurrency);
			granted.Add(new object[] { AwardLootReceived, Wire.Loot(coins, 0, gxp, 0) });
		});
		Console.WriteLine("[home] daily reward for " + account.Profile.AccountName + ": " + (changes != null ? coins + " coins, " + gxp + " GXP" : "none"));
		SendProfileChange(peer, OpCheckRetentionAwards, null, changes, new Dictionary<byte, object> { { 0, new object[] { granted.ToArray() } } });
	}
}
