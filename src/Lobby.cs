/*
 * Runs the pre-game lobby over a network client and copies server-sent lobby state into public
 * fields. The constructor wires four client callbacks, and OnEnterGameState starts a chain:
 * Connect, then Authenticate once connected, then JoinSession after a successful auth response,
 * then RequestSessionInfo after a successful join. The reply to RequestSessionInfo rebuilds
 * Players. Events then update poll options, votes, deadlines and membership, and the redirect
 * events leave through GoToGameStateSignal. OnUpdate ticks the client each frame, and the vote
 * methods send requests.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using UnityEngine;

public class Lobby : GameStateBase
{
    /// <summary>
    /// Per-player entry keyed by account id. Because this is a struct, an entry read from Players
    /// is a copy and must be written back after it is changed.
    /// </summary>
    public struct LobbyPlayerData {
        public System.Guid AccountId;
        public int? GameVariationVote;
        public string MapVote;
    }

    [Inject]
    public GoToGameStateSignal GoToGameStateSignal { get; set; }

    public List<int> GameVariationOptions;
    public int? ChosenGameVariation;
    /// <summary>
    /// Deadlines hold absolute Time.time values and stay null until the matching poll-start event
    /// arrives.
    /// </summary>
    public float? GameVoteEndTime;
    public List<string> MapOptions;
    public string ChosenMap;
    public float? MapVoteEndTime;
    /// <summary>
    /// Also absolute: with Time.time at 20.0 and a CountdownTime of 10, it becomes 30.0.
    /// </summary>
    public float? TimeTillGameStart;
    /// <summary>
    /// Rebuilt from the lobby info reply, then kept current by join, leave and vote events.
    /// </summary>
    public Dictionary<System.Guid, LobbyPlayerData> Players = new Dictionary<System.Guid, LobbyPlayerData>();

    private string ServerIp { get; set; }
    private System.Guid SessionId { get; set; }
    private TwitchClient Client { get; set; }

    public Lobby(string serverIp, System.Guid sessionId)
    {
        AllowBackgroundLoading = true;

        ServerIp = serverIp;
        SessionId = sessionId;
        Client = new TwitchClient();
        Client.Connected += TwitchClient_Connected;
        Client.JoinedSession += TwitchClient_JoinedSession;
        Client.OperationResponseReceived += TwitchClient_OperationResponseReceived;
        Client.EventReceived += TwitchClient_EventReceived;
    }

    public override void OnEnterGameState()
    {
        Debug.Log("Lobby: Connecting to Server: " + ServerIp);
        // Authentication follows in TwitchClient_Connected, not here.
        Client.Connect(ServerIp, ":5055");

        // Seeds Players with the local account so it is listed before the lobby info reply
        // arrives. That reply clears and rebuilds the dictionary.
        LobbyPlayerData myPlayerData = new LobbyPlayerData();
        myPlayerData.AccountId = CredentialsManager.Account.Id;
        Players[myPlayerData.AccountId] = myPlayerData;

        // Clears a map left from an earlier lobby. ChosenGameVariation and the poll fields are not
        // reset here.
        ChosenMap = null;
    }

    void TwitchClient_Connected()
    {
        Debug.Log("Lobby: Client connected.");
        // The result arrives as a GameServer_Authenticate operation response.
        Client.Authenticate(CredentialsManager.Token);
    }

    void TwitchClient_JoinedSession(System.Guid sessionID, JoinSessionResponse response)
    {
        if (response.Code == JoinSessionResponseCode.Success)
        {
            Debug.Log("Lobby: Joined Lobby. Requesting Session Info.");
            Client.RequestSessionInfo(SessionId);
        }
        else
        {
            // Any failure code returns to the main menu.
            GoToGameStateSignal.Dispatch(new GameStateTempMainMenuData());
        }
    }

    void TwitchClient_EventReceived(EventData eventData)
    {
        // Codes not listed in the switch are logged and otherwise ignored.
        EventCode eventCode = (EventCode)eventData.Code;
        Debug.Log("Received Event " + eventCode);
        switch (eventCode)
        {
            case EventCode.SessionJoined:
                PeerJoinedSession joinedEvent = DataContract.FromParams<PeerJoinedSession>(eventData.Parameters);
                // A repeated join, including the locally seeded player, keeps the existing entry
                // and its votes.
                bool wasAdded = Players.ContainsKey(joinedEvent.AccountId);
                if (!wasAdded)
                {
                    LobbyPlayerData newPlayerData = new LobbyPlayerData();
                    newPlayerData.AccountId = joinedEvent.AccountId;
                    Players[newPlayerData.AccountId] = newPlayerData;
                }
                break;
            case EventCode.GameVariationPollStarted:
                GameVariationPollStartedEvent gameVariationPollStartedEvent = CompactDataContract.FromParams<GameVariationPollStartedEvent>(eventData.Parameters);
                GameVariationOptions = new List<int>(gameVariationPollStartedEvent.Candidates);
                // Example: with Time.time at 12.5 and a Duration of 30, GameVoteEndTime becomes
                // 42.5.
                GameVoteEndTime = Time.time + gameVariationPollStartedEvent.Duration;
                break;
            case EventCode.GameVariationVote:
                GameVariationVoteEvent gameVariationVoteEvent = DataContract.FromParams<GameVariationVoteEvent>(eventData.Parameters);
                // Expects the voter to be in Players already; the dictionary indexer throws for an
                // unknown account.
                LobbyPlayerData playerData = Players[gameVariationVoteEvent.AccountId];
                playerData.GameVariationVote = gameVariationVoteEvent.GameVariationId;
                Players[gameVariationVoteEvent.AccountId] = playerData;
                break;
            case EventCode.GameVariationPollEnded:
                GameVariationPollEndedEvent gameVariationPollEndedEvent = DataContract.FromParams<GameVariationPollEndedEvent>(eventData.Parameters);
                ChosenGameVariation = gameVariationPollEndedEvent.GameVariationId;
                break;
            case EventCode.SessionLeft:
                PeerLeftSession leftEvent = CompactDataContract.FromParams<PeerLeftSession>(eventData.Parameters);
                // Leaving drops the entry together with its votes. An unknown account is ignored.
                bool found = Players.ContainsKey(leftEvent.AccountId);
                if (found)
                {
                    Players.Remove(leftEvent.AccountId);
                }
                break;
            case EventCode.MapPollStarted:
                MapPollStartedEvent mapPollStartedEvent = CompactDataContract.FromParams<MapPollStartedEvent>(eventData.Parameters);
                MapOptions = new List<string>(mapPollStartedEvent.Candidates);
                MapVoteEndTime = Time.time + mapPollStartedEvent.Duration;
                break;
            case EventCode.MapVote:
                MapVoteEvent mapVoteEvent = DataContract.FromParams<MapVoteEvent>(eventData.Parameters);
                LobbyPlayerData playerData2 = Players[mapVoteEvent.AccountId];
                playerData2.MapVote = mapVoteEvent.MapId;
                Players[mapVoteEvent.AccountId] = playerData2;
                break;
            case EventCode.MapPollEnded:
                MapPollEndedEvent mapPollEndedEvent = DataContract.FromParams<MapPollEndedEvent>(eventData.Parameters);
                ChosenMap = mapPollEndedEvent.MapId;
                break;
            case EventCode.LobbyExit:
                LobbyExitEvent lobbyExitEvent = DataContract.FromParams<LobbyExitEvent>(eventData.Parameters);
                TimeTillGameStart = Time.time + lobbyExitEvent.CountdownTime;
                break;
            case EventCode.ChangeSession:
                ChangeSession changeSession = DataContract.FromParams<ChangeSession>(eventData.Parameters);
                // Moves to a game session on the server and session named by the event. This
                // lobby's client is not disconnected here.
                System.Guid sessionId = changeSession.SessionId;
                string serverIp = changeSession.ServerIp;
                GoToGameStateSignal.Dispatch(new GameStateGameSessionData(serverIp, sessionId, null, false, null));
                break;
            case EventCode.QuitGame:
                // Reads the same ChangeSession payload as the case above, but enters a new lobby
                // state for the given server and session.
                ChangeSession changeSession2 = DataContract.FromParams<ChangeSession>(eventData.Parameters);
                System.Guid sessionId2 = changeSession2.SessionId;
                string serverIp2 = changeSession2.ServerIp;
                GoToGameStateSignal.Dispatch(new GameStateLobbyData(serverIp2, sessionId2));
                break;
        }
    }

    void TwitchClient_OperationResponseReceived(OperationResponse operationResponse)
    {
        switch ((OpCode)operationResponse.OperationCode)
        {
            case OpCode.GameServer_Authenticate:
                // Any nonzero return code counts as failure and goes back to the main menu. The
                // break skips the join request.
                if (operationResponse.ReturnCode != 0)
                {
                    Debug.LogError("Lobby: Authentication failed. ReturnCode: " + operationResponse.ReturnCode);
                    GoToGameStateSignal.Dispatch(new GameStateTempMainMenuData());
                    break;
                }
                LoggingUtilities.ExternalLog("Authenticated with photon " + CredentialsManager.Account.Id);
                Debug.Log("Lobby: Requesting to join lobby... SessionID["+ SessionId+"]");
                Client.JoinSession(SessionId, SessionJoinMode.Join);
                break;
            case OpCode.GameServer_LobbyInfo:
                Debug.Log("Lobby: Got LobbyInfoResponse: Params=" + operationResponse.Parameters.Count());
                LobbyInfoResponse lobbyInfoResponse = CompactDataContract.FromParams<LobbyInfoResponse>(operationResponse.Parameters);
                TwitchClient_LobbyInfoResponseReceived(operationResponse.ReturnCode, lobbyInfoResponse);
                break;
        }
    }

    void TwitchClient_LobbyInfoResponseReceived(short ReturnCode, LobbyInfoResponse response)
    {
        // A reply for another session disconnects the client and leaves Players and the chosen
        // values untouched.
        if (response.SessionId != SessionId)
        {
            Debug.LogError("Lobby: Received LobbyInfoResponse for wrong session SessionId: " + SessionId.ToString() + " Response SessionId: " + response.SessionId.ToString());
            Client.Disconnect();
            return;
        }

        // Full replace: votes from earlier events and the seeded local entry are dropped, and each
        // listed account starts with no votes.
        Players.Clear();
        foreach (System.Guid accountId in response.Players)
        {
            LobbyPlayerData newPlayerData = new LobbyPlayerData();
            newPlayerData.AccountId = accountId;
            Players[accountId] = newPlayerData;
        }
        // Taking these from the reply shows values decided before joining without waiting for the
        // poll-ended events.
        ChosenMap = response.Map;
        ChosenGameVariation = response.GameVariation;

        Debug.Log("Lobby: Received LobbyInfoResponse. Player Count = " + response.Players.Count + " ChosenMap: " + ChosenMap + " " + ChosenGameVariation);


    }

    public override void OnUpdate()
    {
        // Ticks the client once per frame through the OnUpdate signal the base class subscribed.
        if (Client != null)
        {
            Client.Update();
        }
    }

    public void VoteForGameVariation(int variationId)
    {
        GameVariationVoteRequest request = new GameVariationVoteRequest();
        request.GameVariationId = variationId;

        // Players is not changed here; it changes only when a GameVariationVote event is handled.
        Client.CallOperation(OpCode.GameServer_GameVariationVote, request, true);
    }

    public void VoteForMap(string mapId)
    {
        MapVoteRequest request = new MapVoteRequest();
        request.MapId = mapId;

        // As with variation votes, Players changes only when a MapVote event is handled.
        Client.CallOperation(OpCode.GameServer_MapVote, request, true);
    }

    public void Disconnect()
    {
        // Only disconnects; no game state change is dispatched.
        Client.Disconnect();
    }
}
