// Stand-in server: the home server that the game reaches through Photon (the shared PhotonServer listener, loopback only):
// authentication with the web service's session token, then the player's profile.
using System;
using System.Collections.Generic;
using System.Net;
using ExitGames.Client.Photon;

public partial class HomeServer : PhotonServer
{
	// The game's codes (Twitch.DataContracts.HomeServer.OpCode / EventCode, DisconnectReasonCode, ReturnCode).
	const byte OpAFKCheck = 1, OpAuthenticationRequest = 5, OpGetProfile = 22, OpUpdateAccountName = 47;
	const byte EventFullProfile = 1, EventPreDisconnect = 3;
	const byte ReasonDisconnectedByServer = 1;
	const short ReturnOK = 0;

	// The operations after sign-in, by code: each answers from the account's profile and the game data.
	static readonly Dictionary<byte, Action<ServerPeer, Account, OperationRequest>> Handlers = new Dictionary<byte, Action<ServerPeer, Account, OperationRequest>>
	{
		{ OpGetProfile, GetProfile },
		{ OpUpdateAccountName, UpdateAccountName },
		{ OpMatchmake, Matchmake },
		{ OpHostGame, HostGame },
		{ OpBuyAvatarPart, BuyAvatarPart },
		{ OpBuyWeapon, BuyWeapon },
		{ OpBuyPWN, BuyPWN },
		{ OpBuyCrate, BuyCrate },
		{ OpSaveSettings, SaveSettings },
		{ OpChat, Chat },
		{ OpAddFriend, AddFriend },
		{ OpSendCommand, SendCommand },
		{ OpJoinFriend, JoinFriend },
		{ OpSpectateFriend, SpectateFriend },
		{ OpCraftAvatar, CraftAvatar },
		{ OpCraftAvatarTutorial, CraftAvatarTutorial },
		{ OpSetProfileFlag, SetProfileFlag },
		{ OpResearchWeaponNode, ResearchWeaponNode },
		{ OpUnlockWeaponNode, UnlockWeaponNode },
		{ OpEquipWeapon, EquipWeapon },
		{ OpEquipAvatarPart, EquipAvatarPart },
		{ OpEquipPWN, EquipPWN },
		{ OpUseRedeemCode, UseRedeemCode },
		{ OpCheckRetentionAwards, CheckRetentionAwards },
		{ OpGetStats, GetStats },
		{ OpGiveSinglePlayerReward, GiveSinglePlayerReward },
		{ OpConvertOXPToGXP, ConvertOXPToGXP },
		{ OpSellAvatarPart, SellAvatarPart },
		{ OpSellWeapon, SellWeapon },
		{ OpBuyWeaponMod, BuyWeaponMod },
		{ OpAttachWeaponMod, AttachWeaponMod },
		{ OpUnattachWeaponMod, UnattachWeaponMod },
		{ OpRepairWeapon, RepairWeapon },
		{ OpAFKCheck, (peer, account, request) => peer.SendResponse(OpAFKCheck, ReturnOK, new Dictionary<byte, object>()) },
	};

	public HomeServer(IPAddress address, int port) : base(address, port, "home", OpAuthenticationRequest) { }

	// AuthenticationRequest (DataContract): parameter 0 = Token.
	protected override void Authenticate(ServerPeer peer, OperationRequest request)
	{
		Account account = StandInServers.FindByToken(request[0] as string);
		if (account == null)
		{
			// The client takes any answer to this operation as signed in, so a refused token gets no answer: the reason
			// (PreDisconnectEvent: 0 = Reason, 1 = ExtraInfo) and then the disconnect.
			peer.SendEvent(EventPreDisconnect, new Dictionary<byte, object> { { 0, ReasonDisconnectedByServer }, { 1, "Invalid session token" } });
			peer.Disconnect(StatusCode.DisconnectByServerLogic);
			return;
		}
		peer.UserData = account;
		lock (Online) Online[account] = peer;
		// FullProfileEvent (CompactDataContract): parameter 0 = { Profile, IsAdmin }; sent before the answer so that
		// the profile is there when the client's sign-in callback runs.
		object[] profile = StandInServers.ProfileWire(account, p => p.Stats.Connection.TotalLogins++);
		peer.SendEvent(EventFullProfile, new Dictionary<byte, object> { { 0, new object[] { profile, account.IsAdmin } } });
		peer.SendResponse(OpAuthenticationRequest, ReturnOK, new Dictionary<byte, object>());
		SendFriendsList(peer, account);
	}

	protected override void OnRequest(ServerPeer peer, Account account, OperationRequest request)
	{
		Action<ServerPeer, Account, OperationRequest> handler;
		if (Handlers.TryGetValue(request.OperationCode, out handler)) handler(peer, account, request);
		else Console.WriteLine("[home] op " + request.OperationCode + " not handled by the stand-in");
	}

	static void GetProfile(ServerPeer peer, Account account, OperationRequest request)
	{
		// GetProfileResponse (CompactDataContract): parameter 0 = { Profile }.
		peer.SendResponse(OpGetProfile, ReturnOK, new Dictionary<byte, object> { { 0, new object[] { StandInServers.ProfileWire(account) } } });
	}

	static void UpdateAccountName(ServerPeer peer, Account account, OperationRequest request)
	{
		// UpdateAccountNameRequest (DataContract): parameter 0 = newAccountName.
		string name = request[0] as string;
		if (!string.IsNullOrWhiteSpace(name)) StandInServers.ProfileWire(account, p => p.AccountName = name);
		peer.SendResponse(OpUpdateAccountName, ReturnOK, new Dictionary<byte, object>());
	}
}
