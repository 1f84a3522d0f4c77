// Stand-in server: the home server's tutorial operations. The crafting tutorial's craft fuses the sacrifice part into the
// base part of the same slot for free, once, while the account's NeedsCraftingTutorial flag is set; a profile flag is
// kept in the profile's Tracking flags. The changed parts of the profile go to the client as a ProfileChange event.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Newtonsoft.Json.Linq;

public partial class HomeServer
{
	// The game's codes (Twitch.DataContracts.HomeServer.OpCode).
	const byte OpCraftAvatarTutorial = 17, OpSetProfileFlag = 43;
	const int ProfileTracking = 12;

	// CraftAvatarRequest (DataContract): 0 = AvatarPartAIndex, 1 = AvatarPartBIndex. CraftAvatarResponse: 0 = Result, 1 = ResultItemIndex.
	static void CraftAvatarTutorial(ServerPeer peer, Account account, OperationRequest request)
	{
		int baseIndex = Convert.ToInt32(request[0]), sacrificeIndex = Convert.ToInt32(request[1]);
		string refusal = null;
		byte result = CraftSuccess;
		object[] changes = null;
		StandInServers.ProfileWire(account, p =>
		{
			string needs;
			ProfileData.AvatarPartData basePart, sacrifice;
			if (!p.Tracking.Flags.TryGetValue("NeedsCraftingTutorial", out needs) || !string.Equals(needs, "True", StringComparison.OrdinalIgnoreCase))
				refusal = "The crafting tutorial is done";
			else if (baseIndex == sacrificeIndex || !p.Avatar.PartsByIndex.TryGetValue(baseIndex, out basePart) || !p.Avatar.PartsByIndex.TryGetValue(sacrificeIndex, out sacrifice))
				refusal = "No such parts";
			else
			{
				JObject baseDef = AvatarPartDef(basePart.Id), sacrificeDef = AvatarPartDef(sacrifice.Id);
				if (baseDef == null || sacrificeDef == null || (string)baseDef["BodySlot"] != (string)sacrificeDef["BodySlot"])
				{
					result = CraftIncompatible;
					return;
				}
				int maxLevel = Math.Max(1, (int?)baseDef["MaxLevel"] ?? 1);
				p.Avatar.PartsByIndex.Remove(sacrificeIndex);
				basePart.Level = Math.Min(maxLevel, basePart.Level + 1);
				basePart.DefenseValue = Math.Max(1, (int)Math.Ceiling(((float?)baseDef["DefenseStatMax"] ?? 1f) * basePart.Level / maxLevel));
				ProfileData.AvatarLoadoutData l = p.Avatar.Loadout;
				if (l.HeadSlotIndex == sacrificeIndex) l.HeadSlotIndex = baseIndex;
				if (l.ChestSlotIndex == sacrificeIndex) l.ChestSlotIndex = baseIndex;
				if (l.ArmSlotIndex == sacrificeIndex) l.ArmSlotIndex = baseIndex;
				if (l.HandSlotIndex == sacrificeIndex) l.HandSlotIndex = baseIndex;
				if (l.LegSlotIndex == sacrificeIndex) l.LegSlotIndex = baseIndex;
				changes = new object[ProfileMembers];
				changes[ProfileAvatar] = Wire.Encode(p.Avatar);
			}
		});
		Console.WriteLine("[home] tutorial craft " + baseIndex + "+" + sacrificeIndex + " by " + account.Profile.AccountName + ": " + (refusal ?? "result " + result));
		if (refusal != null)
		{
			peer.SendResponse(OpCraftAvatarTutorial, ReturnRefused, new Dictionary<byte, object>(), refusal);
			return;
		}
		if (changes != null) peer.SendEvent(EventProfileChange, new Dictionary<byte, object> { { 0, new object[] { changes } } });
		peer.SendResponse(OpCraftAvatarTutorial, ReturnOK, new Dictionary<byte, object> { { 0, result }, { 1, baseIndex } });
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
		object[] changes = new object[ProfileMembers];
		StandInServers.ProfileWire(account, p =>
		{
			p.Tracking.Flags[name] = value ?? string.Empty;
			changes[ProfileTracking] = Wire.Encode(p.Tracking);
		});
		Console.WriteLine("[home] flag " + name + " = " + value + " for " + account.Profile.AccountName);
		peer.SendEvent(EventProfileChange, new Dictionary<byte, object> { { 0, new object[] { changes } } });
		peer.SendResponse(OpSetProfileFlag, ReturnOK, new Dictionary<byte, object>());
	}
}
