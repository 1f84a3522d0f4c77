// Stand-in server: the home server that the game reaches through Photon (ServerPeer per connection, loopback only):
// authentication with the web service's session token, then the player's profile.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ExitGames.Client.Photon;

public partial class HomeServer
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
		{ OpBuyAvatarPart, BuyAvatarPart },
		{ OpBuyWeapon, BuyWeapon },
		{ OpBuyPWN, BuyPWN },
		{ OpBuyCrate, BuyCrate },
		{ OpSaveSettings, SaveSettings },
		{ OpChat, Chat },
		{ OpAddFriend, AddFriend },
		{ OpSendCommand, SendCommand },
		{ OpCraftAvatar, CraftAvatar },
		{ OpCraftAvatarTutorial, CraftAvatarTutorial },
		{ OpSetProfileFlag, SetProfileFlag },
		{ OpResearchWeaponNode, ResearchWeaponNode },
		{ OpUnlockWeaponNode, UnlockWeaponNode },
		{ OpEquipWeapon, EquipWeapon },
		{ OpEquipAvatarPart, EquipAvatarPart },
		{ OpEquipPWN, EquipPWN },
		{ OpAFKCheck, (peer, account, request) => peer.SendResponse(OpAFKCheck, ReturnOK, new Dictionary<byte, object>()) },
	};

	readonly TcpListener listener;
	readonly List<ServerPeer> peers = new List<ServerPeer>();

	public int Port { get; private set; }

	static HomeServer()
	{
		ServerPeer.CustomTypes.TryRegister(typeof(Guid), (byte)'G', o => ((Guid)o).ToByteArray(), b => new Guid(b));
	}

	public HomeServer(IPAddress address, int port)
	{
		listener = new TcpListener(address, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		Task.Run(AcceptLoop);
	}

	public void Stop()
	{
		listener.Stop();
		lock (peers) foreach (ServerPeer p in peers.ToArray()) p.Dispose();
	}

	async Task AcceptLoop()
	{
		while (true)
		{
			TcpClient client;
			try { client = await listener.AcceptTcpClientAsync(); }
			catch (Exception) { return; }
			ServerPeer peer = new ServerPeer(client);
			lock (peers) peers.Add(peer);
			_ = Task.Run(() =>
			{
				peer.Run(OnRequest);
				lock (peers) peers.Remove(peer);
			});
		}
	}

	static void OnRequest(ServerPeer peer, OperationRequest request)
	{
		Account account = peer.UserData as Account;
		Console.WriteLine("[home] op " + request.OperationCode + (account == null ? "" : " from " + account.Profile.AccountName));
		if (request.OperationCode == OpAuthenticationRequest)
		{
			// AuthenticationRequest (DataContract): parameter 0 = Token.
			account = StandInServers.FindByToken(request[0] as string);
			if (account == null)
			{
				// The client takes any answer to this operation as signed in, so a refused token gets no answer: the reason
				// (PreDisconnectEvent: 0 = Reason, 1 = ExtraInfo) and then the disconnect.
				peer.SendEvent(EventPreDisconnect, new Dictionary<byte, object> { { 0, ReasonDisconnectedByServer }, { 1, "Invalid session token" } });
				peer.Disconnect(StatusCode.DisconnectByServerLogic);
				return;
			}
			peer.UserData = account;
			// FullProfileEvent (CompactDataContract): parameter 0 = { Profile, IsAdmin }; sent before the answer so that
			// the profile is there when the client's sign-in callback runs.
			object[] profile = StandInServers.ProfileWire(account, p => p.Stats.Connection.TotalLogins++);
			peer.SendEvent(EventFullProfile, new Dictionary<byte, object> { { 0, new object[] { profile, account.IsAdmin } } });
			peer.SendResponse(OpAuthenticationRequest, ReturnOK, new Dictionary<byte, object>());
			SendFriendsList(peer, account);
			return;
		}
		if (account == null)
		{
			peer.Disconnect(StatusCode.DisconnectByServerLogic);
			return;
		}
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
