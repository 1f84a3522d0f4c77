/*
 * Runs one client's session with a lobby server. Connect opens a TwitchClient on the lobby port,
 * the Connected handler authenticates, a successful Authenticate response joins SessionId, a
 * successful join requests session info, and the LobbyInfo response fills Data and raises
 * LobbyUpdatedSignal. Server events then keep Data, playerCount and Steam rich presence current,
 * and are passed to views through the public signals. A ChangeSession event opens a second client
 * to the game server; once it connects, the lobby client is torn down and that game client is
 * handed to the game state. Update must be called regularly, because it calls Update on both
 * clients.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.signal.impl;
using Twitch;
using Twitch.Client.Shared;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Model.Popup;
using Twitch.Client.Shared.Signals;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;
using UnityEngine;
using UnityEngine.Events;
using OpCode = Twitch.DataContracts.GameServer.OpCode;
using EventCode = Twitch.DataContracts.GameServer.EventCode;
using PreDisconnectEvent = Twitch.DataContracts.HomeServer.PreDisconnectEvent;

public class LobbyClient
{
	/// <summary>
	/// Set by the first Update call on any instance and never cleared here.
	/// </summary>
	public static LobbyClient      uglyInstance;
	/// <summary>
	/// Set true in the Connected handler right after authentication is requested, not when
	/// authentication succeeds; cleared only by Disconnect while Client exists.
	/// </summary>
	public        bool             IsConnected;
	private       LobbyData        Data;
	private       TwitchClient     Client;
	/// <summary>
	/// Id for the next SendCommand request; it starts at 0 and grows by one per command, so the
	/// first command gets id 0, the next 1.
	/// </summary>
	private       int              nextCommandId;
	/// <summary>
	/// Second connection, to the game server, created on a ChangeSession event and passed to the
	/// game state once connected.
	/// </summary>
	private       TwitchClient     GameClient;
	private       Guid             GameSessionId;
	private       string           GameServerIp;
	private       string           ServerIp;
	private       Guid             SessionId;
	/// <summary>
	/// Counts LobbyJoin events minus LobbyExit events since the last connect; it feeds the Steam
	/// status string.
	/// </summary>
	public        int              playerCount;
	public        string           gameTypeString;
	public        int              maxPlayerCount;
	/// <summary>
	/// Reason sent by the server just before it drops the connection, kept so the Disconnected
	/// handler can show a matching message.
	/// </summary>
	private       PreDisconnectEvent lastDisconnectData;

	[Inject]
	public RequestMatchmakeSignal RequestMatchmakeSignal { get; set; }
	
	[Inject]
	public IncomingMessageSignal IncomingMessageSignal { get; set; }
	
	[Inject]
	public GoToGameStateSignal GoToGameStateSignal { get; set; }
	
	[Inject] 
	public PopupSignal PopupSignal { get; set; }

	public Signal<PeerJoinedLobby> PeerJoinedLobbySignal = new Signal<PeerJoinedLobby>();
	
	public Signal<PeerLeftLobby> PeerLeftLobbySignal = new Signal<PeerLeftLobby>();
	
	public Signal<LobbyData> LobbyUpdatedSignal = new Signal<LobbyData>();

	public Signal<float> StartingMatchSignal = new Signal<float>();

	public Signal<LobbyTeamAssignment> LobbyTeamAssignmentSignal = new Signal<LobbyTeamAssignment>();

	public Signal<LobbyData> LobbyUpdateTeamsSignal = new Signal<LobbyData>();

	public Signal<List<string>, float> LobbyMapVoteStarted = new Signal<List<string>, float>();

	public Signal<string, bool> LobbyMapVote = new Signal<string, bool>();

	public Signal<string> LobbyMapVoteEnded = new Signal<string>();

	public Signal LobbyRestartingSignal = new Signal();

	public Signal<float> WaitingForCapacitySignal = new Signal<float>();

	public Signal  LobbyChangeSessionSignal = new Signal();

	/// <summary>
	/// Callbacks waiting for a SendCommand response, keyed by request id; an entry is removed when
	/// its response arrives.
	/// </summary>
	private Dictionary<int, Action<bool>> commandCallbacks = new Dictionary<int, Action<bool>>(); 
	
	public UserAccountNameUpdatedEvent onUserAccountNameUpdated = new UserAccountNameUpdatedEvent();

	public class UserAccountNameUpdatedEvent : UnityEvent<Guid, string>
    {
    }

	public TwitchClient ClientObj
	{
		get { return Client; }
	}

	/// <summary>
	/// Any live connection is closed first, and Data is rebuilt, so state from the previous lobby
	/// does not carry over.
	/// </summary>
	public void Connect( string serverIp, Guid sessionId )
	{
		if( IsConnected )
		{
			Disconnect();
		}

		ServerIp = serverIp;
		SessionId = sessionId;

		Data = new LobbyData( );
		Client = new TwitchClient( );
		Client.Connected += LobbyClient_Connected;
		Client.Disconnected += LobbyClient_Disconnected;
		Client.ConnectFailed += LobbyClient_ConnectFailed;
		Client.OperationResponseReceived += LobbyClient_OperationResponseReceived;
		Client.EventReceived += LobbyClient_EventReceived;
		Client.Connect( ServerIp, TwitchClient.LOBBY_SESSION_PORT_STRING );
	}

	/// <summary>
	/// The Disconnected handler stays subscribed here while the others are removed; SessionId and
	/// ServerIp are kept.
	/// </summary>
	public void Disconnect(  )
	{
		if( Client != null )
		{
			Client.Connected -= LobbyClient_Connected;
			Client.ConnectFailed -= LobbyClient_ConnectFailed;
			Client.OperationResponseReceived -= LobbyClient_OperationResponseReceived;
			Client.EventReceived -= LobbyClient_EventReceived;
			Client.Disconnect( );
			Client = null;

			IsConnected = false;
		}
	}

	public void Update( )
	{
		// The static reference is filled lazily by the first instance that gets updated.
		if( uglyInstance == null )
		{
			uglyInstance = this;
		}

		if( Client != null )
		{
			Client.Update( );
		}

		if( GameClient != null )
		{
			GameClient.Update( );
		}
	}

	public string GetSteamStatusString( )
	{
		// With gameTypeString "Arena", playerCount 3 and maxPlayerCount 8 this gives "Lobby,
		// Arena, 3/8".
		return string.Format( "Lobby, {0}, {1}/{2}", gameTypeString, playerCount, maxPlayerCount );
	}

	public string GetSteamConnectString( )
	{
		// Returns null until both a server address and a session id are known.
		if( string.IsNullOrEmpty( ServerIp ) || SessionId == Guid.Empty )
		{
			return null;
		}

		return string.Format( "-joinfriend {0}/{1}/{2}", ServerIp, SessionId, ProfileManager.Profile.AccountId );
	}

	public void UpdateSteamRichPresence( )
	{
		// Steam data is only pushed once every part of both strings is filled and the counts are
		// positive.
		if( !string.IsNullOrEmpty( gameTypeString )
			&& playerCount > 0 && maxPlayerCount > 0
			&& !string.IsNullOrEmpty( ServerIp ) && SessionId != Guid.Empty )
		{
			SingletonBehaviour<SteamManager>.Instance.SetFriendsJoinableData( GetSteamStatusString( ), GetSteamConnectString( ) );
		}
	}

	public void UpdateAccountName(string newAccountName)
	{
        var request = new AccountNameChangedRequest();
		request.newAccountName = newAccountName;
		Client.CallOperation(OpCode.AccountNameChanged, request);
    }

	public void VoteForMap( string mapId )
	{
		MapVoteRequest mapVoteRequest = new MapVoteRequest( );
		mapVoteRequest.MapId = mapId;
		Client.CallOperation( OpCode.LobbyMapVote, mapVoteRequest );
	}

	public void SendChat( string message, Twitch.DataContracts.ChatMessageChannel channel )
	{
		if( !IsConnected )
		{
			return;
		}

		// Only lobby and party channels go to the lobby server; other channels are dropped here.
		if( channel == Twitch.DataContracts.ChatMessageChannel.Lobby || channel == Twitch.DataContracts.ChatMessageChannel.Party )
		{
			SendChatRequest chatMessageRequest = new SendChatRequest( );
			chatMessageRequest.Message = message;
			chatMessageRequest.Channel = channel;

			Client.CallOperation( OpCode.SendChat, chatMessageRequest );
		}
	}

	public void SendCommand( string command, Action<bool> callback )
	{
		// When there is no connection the callback is answered at once with false and nothing is
		// stored.
		if( !IsConnected || Client == null )
		{
			callback?.Invoke( false );
			return;
		}

		SendCommandRequest commandRequest = new SendCommandRequest( );
		commandRequest.Id = nextCommandId++;
		commandRequest.Command = command;
		// The callback is stored before the request is sent, so the response handler can find it
		// by id.
		commandCallbacks[commandRequest.Id] = callback;

		Client.CallOperation( OpCode.SendCommand, commandRequest );
	}

	#region LobbyClient

	private void LobbyClient_Connected( )
	{
		// Reset because LobbyJoin events count players up again from zero after each connect.
		playerCount = 0;

		Debug.Log( "Lobby: Client connected." );
		Client.Authenticate( CredentialsManager.Token );
		IsConnected = true;

		// Cleared so a reason from an earlier connection is not shown for a later drop.
		lastDisconnectData = null;
	}

	private void LobbyClient_ConnectFailed( TwitchClient.ConnectionFailureReason reason )
	{
		Debug.LogErrorFormat( "Lobby client failed connect: {0}", reason );

		// The popup's OK button quits the lobby through the LobbyMediator in the scene.
		PopupSignal.Dispatch( new ErrorDialogData( )
		{
			TitleText = LocDataManager.GetString( LocStrings.DisconnectTitle ),
			BodyText = LocDataManager.GetDisconnectMessage( Twitch.DataContracts.DisconnectReasonCode.Unknown, null, null, reason ),
			OkButtonText = LocDataManager.GetString( LocStrings.PopupOK ),
			Callback = type => { UnityEngine.Object.FindObjectOfType<LobbyMediator>( ).OnQuit( null ); }
		}, true );
	}

	private void LobbyClient_Disconnected( TwitchClient.DisconnectReason reason )
	{
		if( reason != TwitchClient.DisconnectReason.UserDisconnect )
		{
			Debug.LogErrorFormat( "Lobby client disconnected: {0}", reason );

			// Ignore user initiated disconnect
			DisconnectReasonCode disconnectReasonCode = DisconnectReasonCode.Unknown;
			string extraInfo = null;
			// Without a preceding pre-disconnect event the reason code stays Unknown and extraInfo
			// stays null.
			if( lastDisconnectData != null )
			{
				disconnectReasonCode = lastDisconnectData.Reason;
				extraInfo = lastDisconnectData.ExtraInfo;
			}

			// The error popup is shown only while the home server connection is still up.
			if( HomeServerManager.IsConnected )
			{
				PopupSignal.Dispatch( new ErrorDialogData( )
				{
					TitleText = LocDataManager.GetString( LocStrings.DisconnectTitle ),
					BodyText = LocDataManager.GetDisconnectMessage( disconnectReasonCode, extraInfo, reason, null ),
					OkButtonText = LocDataManager.GetString( LocStrings.PopupOK ),
					Callback = type => { UnityEngine.Object.FindObjectOfType<LobbyMediator>( ).OnQuit( null ); }
				}, true );
			}

			Disconnect( );
		}

		lastDisconnectData = null;

		// Reached for every disconnect reason, user-initiated ones included, so Steam no longer
		// offers a join.
		SingletonBehaviour<SteamManager>.Instance.ClearFriendsJoinableData( );
	}

	private void LobbyClient_JoinedSession( Guid sessionID, JoinLobbyResponse response )
	{
		if( response.Code == JoinLobbyResponseCode.Success )
		{
			Debug.Log( "Lobby: Joined Lobby. Requesting Session Info." );

			UpdateSteamRichPresence( );
			// Session info is asked for with the stored SessionId; the reply arrives as a
			// LobbyInfo response.
			Client.RequestSessionInfo( SessionId );
		}
		else if( response.Code == JoinLobbyResponseCode.SessionChange )
		{
			// On SessionChange the lobby connection is dropped and a new matchmake request is
			// raised to get another lobby.
			Disconnect( );
			MatchmakeRequest( );
		}
	}

	private void MatchmakeRequest( )
	{
		MatchmakeRequest matchmakeData = new MatchmakeRequest( );
		RequestMatchmakeSignal.Dispatch( matchmakeData );
	}

	#region Received Events

	private void LobbyClient_EventReceived( EventData eventData )
	{
		switch( (EventCode)eventData.Code )
		{
			case EventCode.ClientHostPreDisconnect:
				{
					var data = eventData.Parameters.FromParams<PreDisconnectEvent>( );
					lastDisconnectData = data;
					Debug.LogErrorFormat( "Got lobby pre-disconnect event: {0} {1}", data.Reason, data.ExtraInfo );
				}
				break;
			case EventCode.ReceiveChat:
				var incomingMessage = eventData.Parameters.FromParams<ChatMessage>( );
				// Messages from senders the local profile ignores are dropped before anything is
				// dispatched.
				if( ProfileManager.Profile != null && ProfileManager.Profile.Contacts.IgnoresById.ContainsKey( incomingMessage.SenderId ) )
				{
					return;
				}

				// Sender stays null when SenderId is empty, so such messages go out with no
				// sender.
				Tuple2<Guid, string> sender = null;
				if( incomingMessage.SenderId != Guid.Empty )
				{
					sender = new Tuple2<Guid, string>( );
					sender.First = incomingMessage.SenderId;
					sender.Second = incomingMessage.SenderName;
				}

				IncomingMessageSignal.Dispatch( incomingMessage.Channel, incomingMessage.Message, sender );
				break;
			case EventCode.LobbyJoin:
				PeerJoinedLobby peerJoined = eventData.Parameters.FromParams<PeerJoinedLobby>( );
				
				// Update local lobby data representation
				LobbyData.LobbyPlayerData player = new LobbyData.LobbyPlayerData()
				{
					AccountId = peerJoined.AccountId,
					AccountName = peerJoined.AccountName,
					Id = peerJoined.PlayerId
				};
				Data.AddPlayerToTeam(peerJoined.Team, player);
				
				// Let view know
				PeerJoinedLobbySignal.Dispatch( peerJoined );
				// The count and rich presence are updated after the view has been told about the
				// new player.
				playerCount++;
				UpdateSteamRichPresence( );

				// The local player's own join adds no system chat line.
				if( peerJoined.AccountId != ProfileManager.Profile.AccountId )
				{
					PrefabSingletonBehaviour<SessionUIRoot>.Instance.Chat.AddMessage( new ChatMessage( )
					{
						Message = string.Format( LocDataManager.GetString( LocStrings.ChatLobbyJoin ), peerJoined.AccountName ),
						Channel = ChatMessageChannel.System
					}, false );
				}
				break;
			case EventCode.GameVariationPollStarted:
				var gameOptions = eventData.Parameters.FromParams<GameVariationPollStartedEvent>( );
				Data.GameVariationOptions = new List<int>( gameOptions.Candidates );
				// End time is in Time.time seconds: at Time.time 100 with a Duration of 15 the
				// vote ends at 115.
				Data.GameVoteEndTime = Time.time + gameOptions.Duration;
				break;
			case EventCode.WaitingForCapacity:
				WaitingForCapacityEvent waiting = eventData.Parameters.FromParams<WaitingForCapacityEvent>( );
				WaitingForCapacitySignal.Dispatch( waiting.Time );
				break;
			 case EventCode.GameVariationVote:
				 // This is just an event that the mode was voted on
				 break;
			 case EventCode.GameVariationPollEnded:
				var gameVoteEnded = eventData.Parameters.FromParams<GameVariationPollEndedEvent>( );
				Data.ChosenGameVariation = gameVoteEnded.GameVariationId;
				break;
			case EventCode.LobbyExit:
				var peerLeft = eventData.Parameters.FromParams<PeerLeftLobby>( );
				// Views are told before the player is removed from Data, so they can still look
				// the player up.
				PeerLeftLobbySignal.Dispatch( peerLeft );

				// The leave message uses the name from the removed record; when no record matches,
				// only a warning is logged.
				LobbyData.LobbyPlayerData? maybePlayer = Data.RemovePlayerFromTeam(peerLeft.PlayerId);
				playerCount--;
				UpdateSteamRichPresence();
				
				if( peerLeft.AccountId != ProfileManager.Profile.AccountId )
				{
					if ( maybePlayer.HasValue )
					{
						PrefabSingletonBehaviour<SessionUIRoot>.Instance.Chat.AddMessage( new ChatMessage( )
						{
							Message = string.Format( LocDataManager.GetString( LocStrings.ChatLobbyLeave ), maybePlayer.Value.AccountName ),
							Channel = ChatMessageChannel.System
						}, false );
					}
					else
					{
						Debug.LogWarningFormat("Player without valid data (id {0}) left lobby", peerLeft.AccountId);
					}
				}
				break;
			case EventCode.LobbyMapPollStarted:
				var mapVoteEvent = eventData.Parameters.FromParams<MapPollStartedEvent>( );
				
				Data.MapOptions = new List<string>(mapVoteEvent.Candidates);
				Data.MapVoteEndTime = Time.time + mapVoteEvent.Duration;
				
				// Teams are refreshed together with the vote start, which carries the absolute end
				// time computed above.
				LobbyUpdateTeamsSignal.Dispatch(Data);
				LobbyMapVoteStarted.Dispatch( mapVoteEvent.Candidates, Data.MapVoteEndTime.Value );
				break;
			case EventCode.LobbyMapVote:
				var mapVote = eventData.Parameters.FromParams<MapVoteEvent>( );
				// The flag tells the view whether the vote came from the local account.
				LobbyMapVote.Dispatch( mapVote.MapId, mapVote.AccountId.Equals( ProfileManager.Profile.AccountId ) );
				break;
			case EventCode.LobbyMapPollEnded:
				var mapVoteEnded = eventData.Parameters.FromParams<MapPollEndedEvent>( );
				Data.ChosenMap = mapVoteEnded.MapId;
				LobbyMapVoteEnded.Dispatch( mapVoteEnded.MapId );
				break;
			case EventCode.LobbyExitToGame:
				var lobbyExit = eventData.Parameters.FromParams<LobbyExitEvent>( );
				// Start time is sent as an absolute Time.time value, so at Time.time 50 with a
				// countdown of 10 it is 60.
				StartingMatchSignal.Dispatch( Time.time + lobbyExit.CountdownTime );
                break;
			 case EventCode.ChangeSession:
				var changeSession = eventData.Parameters.FromParams<ChangeSession>( );
				GameSessionId = changeSession.SessionId;
				GameServerIp = changeSession.ServerIp;

				// The lobby connection stays open until this game client connects;
				// GameClient_Connected then closes it.
				GameClient = new TwitchClient( );
				GameClient.Connected += GameClient_Connected;
				GameClient.ConnectFailed += GameClient_ConnectFailed;

				GameClient.Connect( GameServerIp, TwitchClient.GAME_SESSION_PORT_STRING );			
				break;
			case EventCode.LobbyChangeSession:
				var lobbyClientChangeSession = eventData.Parameters.FromParams<ChangeSession>( );
				// The new session and address are stored before reconnecting, so the Connected
				// handler authenticates again and the join uses the new SessionId.
				SessionId = lobbyClientChangeSession.SessionId;
				ServerIp = lobbyClientChangeSession.ServerIp;
				LobbyChangeSessionSignal?.Dispatch( );
				Debug.Log( "Lobby Change Lobby to sessionId: " + lobbyClientChangeSession.SessionId );
				// The same Client object is reused, so its handlers stay in place; Data is not
				// reset on this path.
				Client.Disconnect( );
				Client.Connect( ServerIp, TwitchClient.LOBBY_SESSION_PORT_STRING );
				break;
			case EventCode.LobbyTeamAssignment:
				var assignment = eventData.Parameters.FromParams<LobbyTeamAssignment>();
				
				// Update our internal data representation
				LobbyData.LobbyPlayerData player2 = new LobbyData.LobbyPlayerData()
				{
					AccountId = assignment.AccountId,
					AccountName = assignment.AccountName,
					Id = assignment.Id
				};
				// Assignments go into Data through the same method used for joining players.
				Data.AddPlayerToTeam(assignment.Team, player2);

				// Let view know
				LobbyTeamAssignmentSignal.Dispatch(assignment);
				break;
			case EventCode.Restarting:
				LobbyRestartingSignal.Dispatch();
				break;
			case EventCode.AccountNameChanged:
				Debug.Log("Got player name changed event!");
				var accountNameChangedEvent = eventData.Parameters.FromParams<AccountNameChangedEvent>();
				Debug.Log("Event: " + accountNameChangedEvent.accountId + " " + accountNameChangedEvent.newAccountName);
				onUserAccountNameUpdated.Invoke(accountNameChangedEvent.accountId, accountNameChangedEvent.newAccountName);
				break;
		}
	}

	#endregion

	#region Response Events

	private void LobbyClient_OperationResponseReceived( OperationResponse operationResponse )
	{
		switch( (OpCode)operationResponse.OperationCode )
		{
			case OpCode.Authenticate:
			{
				// Any non-zero return code counts as a failed authentication and quits the lobby.
				if( operationResponse.ReturnCode != 0 )
				{
					Debug.LogError( "Lobby: Authentication failed. ReturnCode: " + operationResponse.ReturnCode );
					UnityEngine.Object.FindObjectOfType<LobbyMediator>( ).OnQuit( null );
					break;
				}
				LoggingUtilities.ExternalLog("Authenticated with photon " + CredentialsManager.Account.Id);
				Debug.Log( "Lobby: Requesting to join lobby... SessionID[" + SessionId + "]" );
				// Joining happens only after authentication succeeds; the JoinLobby response
				// continues the handshake.
				Client.JoinSession( SessionId, 0 );
				break;
			}
			case OpCode.LobbyInfo:
			{
				Debug.Log( "Lobby: Got LobbyInfoResponse: Params=" + operationResponse.Parameters.Count( ) );
				var lobbyInfo = operationResponse.Parameters.FromParams<LobbyInfoResponse>();
				LobbyClient_LobbyInfoResponseReceived( operationResponse.ReturnCode, lobbyInfo );
				break;
			}
			case OpCode.JoinLobby:
				var response = operationResponse.Parameters.FromParams<JoinLobbyResponse>( );
				LobbyClient_JoinedSession( response.SessionId, response );
				break;
			case OpCode.SendCommand:
				var commandResponse = operationResponse.Parameters.FromParams<SendCommandResponse>( );
				// A response whose id has no stored callback is ignored.
				if( commandCallbacks.TryGetValue( commandResponse.Id, out Action<bool> callback ) )
				{
					callback?.Invoke( commandResponse.Handled );
					commandCallbacks.Remove( commandResponse.Id );
				}

				break;
		}
	}

	private void LobbyClient_LobbyInfoResponseReceived( short ReturnCode, LobbyInfoResponse response )
	{
		// A reply for another session means the connection is in the wrong lobby, so it is closed.
		if( response.SessionId != SessionId )
		{
			Debug.LogError( "Lobby: Received LobbyInfoResponse for wrong session SessionId: " + SessionId + " Response SessionId: " + response.SessionId );
			Disconnect( );
			return;
		}

		// Only capacity, map and game variation are copied into Data; the player list is filled
		// from LobbyJoin and LobbyTeamAssignment events.
		Data.Capacity = response.Capacity;
		Data.ChosenMap = response.Map;
		Data.ChosenGameVariation = response.GameVariation;

		Debug.Log( "Lobby: Received LobbyInfoResponse. Player Count = " + response.Players.Count + " ChosenMap: " + Data.ChosenMap + " " + Data.ChosenGameVariation );
		LobbyUpdatedSignal.Dispatch( Data );
	}

	private void GameClient_Connected( )
	{
		// The lobby connection is closed before the game state takes over the connected game
		// client.
		Disconnect( );
		GoToGameStateSignal.Dispatch( new GameStateGameSessionData( GameServerIp, GameSessionId, GameClient ) );
	}

	private void GameClient_ConnectFailed( TwitchClient.ConnectionFailureReason reason )
	{
		Debug.LogError( "Failed to connect to game server. Reason " + reason );
	}

	#endregion

	public bool AlreadyInLobby( Guid sessionId )
	{
		// Compares with the last stored SessionId, which Disconnect does not clear.
		return SessionId == sessionId;
	}

	public bool Active()
    {
		// True as soon as Connect has created a client, even before it connects; IsConnected
		// reports the connection itself.
		return Client != null;
    }
	#endregion
}
