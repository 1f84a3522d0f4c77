/*
 * Wraps a Photon UDP peer for the game server: Connect creates a PhotonPeer with this object as
 * its listener, and Update must run regularly because the peer's Service call is what sends
 * requests and delivers callbacks. Photon then calls OnStatusChanged, OnOperationResponse and
 * OnEvent, which turn status codes into State changes and the Connected, ConnectFailed or
 * Disconnected events, and parse known responses and events into data contracts before raising the
 * matching C# events. Outgoing requests go through CallOperation, which does nothing while Peer is
 * null. ActiveIP is set when a connection is confirmed and cleared by every call to
 * Disconnect(reason).
 */
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using UnityEngine;

public partial class TwitchClient : IPhotonPeerListener
{
    /// <summary>
    /// Appended directly to the IP in Connect, so each port string carries its own leading colon.
    /// </summary>
    public const string GAME_SESSION_PORT_STRING = ":5055";
    public const string LOBBY_SESSION_PORT_STRING = ":5054";
    /// <summary>
    /// Disconnected is the starting state and the only one in which Connect skips its own
    /// Disconnect call.
    /// </summary>
    public enum ConnectionStates
    {
        Connected,
        Connecting,
        Disconnected,
    }
    /// <summary>
    /// Reported through ConnectFailed: NetworkError for ExceptionOnConnect, SecurityError for
    /// SecurityExceptionOnConnect.
    /// </summary>
    public enum ConnectionFailureReason
    {
        NetworkError,
        SecurityError
    }
    /// <summary>
    /// Passed to Disconnected; OnStatusChanged maps Photon status codes onto these, and a failed
    /// JoinSession reports DisconnectByServerLogic.
    /// </summary>
    public enum DisconnectReason
    {
        UserDisconnect,
        Exception,
        Timeout,
        DisconnectByServer,
        DisconnectByServerLogic,
        DisconnectByServerUserLimit,
        InternalReceiveError,
        HackDetected
    }

    // Updated on every connection. Can be auto-discovered by gameplay scenes to
    // quickly get the current ip at 'GameServer'
    public static string ActiveIP = null;
    /// <summary>
    /// Taken from the latest Authenticate response together with lastServerRegion.
    /// </summary>
    public string lastHostName;
    public RegionIDs lastServerRegion;
    /// <summary>
    /// Upper bound on timeout retries, compared with numRetys in OnStatusChanged.
    /// </summary>
    private const int RETY_ATTEMPTS = 0;
    private const string APPLICATION_NAME = "GameServer";
    /// <summary>
    /// Counts RetryConnect calls; reset to 0 on each successful connect.
    /// </summary>
    private int numRetys = 0;

    // String Vars
    private string lastIP = string.Empty;
    /// <summary>
    /// Kept with lastIP so RetryConnect can reach the same endpoint again.
    /// </summary>
    private string port = GAME_SESSION_PORT_STRING;

    /// <summary>
    /// No peer exists until Connect, so CallOperation and Update do nothing before then.
    /// </summary>
    public TwitchClient()
    {
        CurrentSessionId = Guid.Empty;
        State = ConnectionStates.Disconnected;
    }

    public ConnectionStates State { get; private set; }
    public Guid CurrentSessionId { get; private set; }
    /// <summary>
    /// Null before Connect, and set back to null when Disconnect finds the peer Connected or
    /// Connecting.
    /// </summary>
    public PhotonPeer Peer { get; private set; }
    /// <summary>
    /// Set by the two-argument Disconnect before Disconnected fires, so handlers can read it.
    /// </summary>
    public string CustomDisconnectMessage { get; private set; }

    public event Action Connected;
    public event Action<ConnectionFailureReason> ConnectFailed;
    public event Action<DisconnectReason> Disconnected;
    /// <summary>
    /// Raised through OnSendCommand with the Command string of a ServerCommand event.
    /// </summary>
    public event Action<string> ServerCommandReceived;
    /// <summary>
    /// Raised from OnChatMessage before the message is also added to the session chat UI.
    /// </summary>
    public event Action<ChatMessage> ChatMessageReceived;
    /// <summary>
    /// Raised only for an OK JoinSession response, after CurrentSessionId has been updated.
    /// </summary>
    public event Action<Guid, JoinSessionResponse> JoinedSession;
    /// <summary>
    /// Raised for every SessionList response with its raw return code, whatever that code is.
    /// </summary>
    public event Action<short, /* Return Code */
                        SessionListResponse> SessionListResponseReceived;
    /// <summary>
    /// Raised for every operation response after any op-specific handling, unless that handling
    /// threw.
    /// </summary>
    public event Action<OperationResponse> OperationResponseReceived;
    /// <summary>
    /// Raised for every event after its specific handling, unless that handling threw.
    /// </summary>
    public event Action<EventData> EventReceived;

    // App Specific methods
    public void Connect(string ip, string Port = GAME_SESSION_PORT_STRING)
    {
		Debug.Log ("GameServer URI: " + ip + ":" + Port);

        // Stored before connecting so RetryConnect and the log messages use this endpoint.
        lastIP = ip;
        port = Port;

        // A live or pending connection is torn down first, which raises Disconnected with
        // UserDisconnect before the new attempt starts.
        if (State != ConnectionStates.Disconnected)
        {
            Disconnect();
        }
        // State stays Connecting until OnStatusChanged receives StatusCode.Connect or a failure
        // status.
        State = ConnectionStates.Connecting;

        Peer = new PhotonPeer(this, ConnectionProtocol.Udp);
        // The address is plain concatenation, e.g. "host" with the default port becomes
        // "host:5055".
        Peer.Connect(ip + port, APPLICATION_NAME);
        // A placeholder session id until a successful JoinSession replaces it.
        CurrentSessionId = TwitchGlobals.DefaultSessionGuid;
    }

    /// <summary>
    /// Reuses the current peer with the remembered lastIP and port; OnStatusChanged calls it from
    /// its timeout branch.
    /// </summary>
    private void RetryConnect()
    {
        this.numRetys++;
        Peer.Connect(this.lastIP + this.port, APPLICATION_NAME);
    }

    /// <summary>
    /// The message is recorded first so it is already set when Disconnected handlers run.
    /// </summary>
    public void Disconnect(DisconnectReason reason,
                           string customDisconnectMessage)
    {
        this.CustomDisconnectMessage = customDisconnectMessage;
        this.Disconnect(reason);
    }

    /// <summary>
    /// ActiveIP is cleared every time, but the early return makes the rest run once per connection,
    /// so Disconnected is not raised twice for one disconnect.
    /// </summary>
    private void Disconnect(DisconnectReason reason)
    {
        TwitchClient.ActiveIP = null;
        if (State == ConnectionStates.Disconnected)
        {
            return;
        }
        State = ConnectionStates.Disconnected;
        CurrentSessionId = Guid.Empty;
        if (Peer != null)
        {
            // Service runs right away so the disconnect command goes out before the reference is
            // dropped, since Update skips a null Peer.
            if (Peer.PeerState == PeerStateValue.Connected ||
                Peer.PeerState == PeerStateValue.Connecting)
            {
                Peer.Disconnect();
                Peer.Service();
                Peer = null;
            }
        }
        // Fires after the reset, so handlers see State Disconnected and an empty session id.
        if (Disconnected != null)
        {
            Disconnected(reason);
        }
    }

    public void Disconnect()
    {
        Disconnect(DisconnectReason.UserDisconnect);
    }

    /// <summary>
    /// Must be called regularly, e.g. every frame; without it nothing is sent and none of the
    /// listener methods below are invoked.
    /// </summary>
    public void Update()
    {
        if (Peer != null)
        {
            Peer.Service();
        }
    }


    // IPhotonPeerListener implementations
    public void DebugReturn(DebugLevel level, string message)
    {
        // It is preferable that the client not have this information filled
        // in. *Hint* *Hint*
        string log = "TwitchClient::DebugReturn (ServerIP=" + lastIP + ")";
        // Only ERROR and WARNING messages are logged; every other level is dropped.
        if (level == DebugLevel.ERROR)
        {
            Debug.LogError(log + " ERROR: " + message);
        }
        if (level == DebugLevel.WARNING)
        {
            Debug.LogWarning(log + " WARNING: " + message);
        }
    }

    /// <summary>
    /// Parses ChatMessage and ServerCommand events and forwards them, then passes every event to
    /// EventReceived; an exception from parsing or from any handler is logged and keeps
    /// EventReceived from firing for that event.
    /// </summary>
    public virtual void OnEvent(EventData eventData)
    {
        // The raw byte code is read as an EventCode; values with no case fall to default and only
        // reach EventReceived.
        var opCode = (EventCode)eventData.Code;
        try
        {
            switch (opCode)
            {
                case EventCode.ChatMessage:
                    ChatMessage chatMessage = DataContract.FromParams<ChatMessage>(eventData.Parameters);
                    OnChatMessage(chatMessage);
                    break;
                case EventCode.ServerCommand:
                    SendCommand command = DataContract.FromParams<SendCommand>(eventData.Parameters);
                    OnSendCommand(command.Command);
                    break;
                default:
                    // Not Supported Op Code... We'll get over it...
                    break;
            }

            if (EventReceived != null)
            {
                EventReceived(eventData);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Error processing Operation Response: " + eventData.Code + Environment.NewLine + "Server=" + lastIP);
            Debug.LogError(e);
        }
    }


    /// <summary>
    /// Handles Authenticate, JoinSession and SessionList responses, then passes every response to
    /// OperationResponseReceived; an exception anywhere in the try, subscribers included, is logged
    /// and skips the remaining steps.
    /// </summary>
    public virtual void OnOperationResponse(OperationResponse operationResponse)
    {
        var opCode = (OpCode)operationResponse.OperationCode;
        try
        {
            switch (opCode)
            {
                case OpCode.Authenticate:
					// Host name and region are recorded from this response without checking its
					// return code.
					LoggingUtilities.ExternalLog( "Authenticated with photon " + CredentialsManager.Account.Id);
                    AuthenticateResponse authResponse = DataContract.FromParams<AuthenticateResponse>(operationResponse.Parameters);
                    lastHostName = authResponse.HostName;
                    lastServerRegion = (RegionIDs)authResponse.Region;
                    break;

                case OpCode.JoinSession:
                    Debug.Log("TwitchClient: OnOperationResponse OpCode.JoinSession.  ReturnCode=" + operationResponse.ReturnCode);
                    if ((ReturnCode)operationResponse.ReturnCode == ReturnCode.OK)
                    {
                        // JoinSession replies are read with CompactDataContract, unlike the other
                        // responses here.
                        JoinSessionResponse joinResponse = CompactDataContract.FromParams<JoinSessionResponse>(operationResponse.Parameters);
                        CurrentSessionId = joinResponse.SessionId;

                        if (JoinedSession != null)
                        {
                            JoinedSession(CurrentSessionId, joinResponse);
                        }
                    }
                    else
                    {
                        Debug.LogError("Disconnecting");
                        // A failed join drops the whole connection, with the numeric return code
                        // appended to the message; OperationResponseReceived still fires
                        // afterwards for this response.
                        Disconnect(DisconnectReason.DisconnectByServerLogic,
                                   "Unable to join a session: " +
                                       operationResponse.ReturnCode);
                    }
                    break;

                case OpCode.SessionList:
                    // Parsed and raised regardless of ReturnCode, so handlers must check the code
                    // they receive.
                    SessionListResponse sessionListResponse = DataContract.FromParams<SessionListResponse>(operationResponse.Parameters);
                    if (SessionListResponseReceived != null)
                    {
                        SessionListResponseReceived(operationResponse.ReturnCode, sessionListResponse);
                    }
                    break;
                default:
                    // Not Supported Op Code... We'll get over it...
                    break;
            }

            if (OperationResponseReceived != null)
            {
                OperationResponseReceived(operationResponse);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Error processing Operation Response: " + operationResponse.OperationCode + Environment.NewLine + "Server=" + lastIP);
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Maps Photon peer status changes onto State and the public events; connect failures raise
    /// ConnectFailed, while the disconnect-type statuses go through Disconnect(reason).
    /// </summary>
    public virtual void OnStatusChanged(StatusCode statusCode)
    {
        switch (statusCode)
        {
            case StatusCode.Connect:
                Debug.Log("Connected to Twitch Server");
                // ActiveIP is published only once the connection is confirmed.
                TwitchClient.ActiveIP = lastIP;
                State = ConnectionStates.Connected;
                numRetys = 0;
                if (Connected != null)
                {
                    Connected();
                }
                break;
            case StatusCode.Disconnect:
                // Peer.Service inside Disconnect can deliver this status while that call is still
                // running; State is already Disconnected then, so the status is ignored.
                if (State != ConnectionStates.Disconnected)
                {
                    Disconnect(DisconnectReason.UserDisconnect);
                }
                break;
            case StatusCode.ExceptionOnConnect:
                // Connect failures set State directly and raise ConnectFailed rather than
                // Disconnected, leaving Peer and CurrentSessionId unchanged.
                State = ConnectionStates.Disconnected;
                if (ConnectFailed != null)
                {
                    ConnectFailed(ConnectionFailureReason.NetworkError);
                }
                break;
            case StatusCode.SecurityExceptionOnConnect:
                State = ConnectionStates.Disconnected;
                if (ConnectFailed != null)
                {
                    ConnectFailed(ConnectionFailureReason.SecurityError);
                }
                break;
            case StatusCode.Exception:
                Disconnect(DisconnectReason.Exception);
                break;
            case StatusCode.TimeoutDisconnect:
                // With RETY_ATTEMPTS at 0 and numRetys at least 0, this test is always false, so
                // every timeout disconnects with Timeout.
                if (numRetys < RETY_ATTEMPTS)
                {
                    RetryConnect();
                }
                else
                {
                    Disconnect(DisconnectReason.Timeout);
                }
                break;
            case StatusCode.DisconnectByServer:
                Disconnect(DisconnectReason.DisconnectByServer);
                break;
            case StatusCode.DisconnectByServerLogic:
                Disconnect(DisconnectReason.DisconnectByServerLogic);
                break;
            case StatusCode.DisconnectByServerUserLimit:
                Disconnect(DisconnectReason.DisconnectByServerUserLimit);
                break;
            case StatusCode.ExceptionOnReceive:
                Disconnect(DisconnectReason.InternalReceiveError);
                break;
            default:
                Debug.Log("Unhandled Status Code[ " + statusCode + "]" + Environment.NewLine + "Server=" + lastIP);
                break;
        }
    }

    /// <summary>
    /// Sends an empty parameter dictionary; while Peer is null the call is dropped without any
    /// error or event.
    /// </summary>
    public void CallOperation(OpCode operationCode, bool sendReliable = true)
    {
        if (Peer != null)
            Peer.OpCustom((byte)operationCode, new Dictionary<byte, object>(), sendReliable);
    }

    /// <summary>
    /// The null-peer check comes first, so a null data throws only when a peer exists.
    /// </summary>
    public void CallOperation(OpCode operationCode, DataContract data, bool sendReliable = true)
    {
        if (Peer != null)
            Peer.OpCustom((byte)operationCode, data.ToDictionary(), sendReliable);
    }

    /// <summary>
    /// Same as the DataContract overload, for requests built as CompactDataContract.
    /// </summary>
    public void CallOperation(OpCode operationCode, CompactDataContract data, bool sendReliable = true)
    {
        if (Peer != null)
            Peer.OpCustom((byte)operationCode, data.ToDictionary(), sendReliable);
    }

    /// <summary>
    /// Fills the request from CredentialsManager's token and account id and the home server IP;
    /// OnOperationResponse records the host name and region from the reply.
    /// </summary>
    public void Authenticate(string token)
    {
        var request = new AuthenticateRequest();
        request.Token = CredentialsManager.Token;
        request.AccountID = CredentialsManager.Account.Id;
        request.HomeServerIP = HomeServerManager.HomeServerIP;

        CallOperation(OpCode.Authenticate, request);
    }

    /// <summary>
    /// The reply arrives in OnOperationResponse, where OK sets CurrentSessionId and raises
    /// JoinedSession and any other code disconnects.
    /// </summary>
    public void JoinSession(Guid sessionId,
                            SessionJoinMode mode = SessionJoinMode.Normal)
    {
        var request = new JoinSessionRequest();
        request.SessionId = sessionId;
        request.Mode = mode;
        CallOperation(OpCode.JoinSession, request);

        Debug.Log("TwitchClient: CallOperation OpCode.JoinSession " +
                  request.SessionId);
    }

    /// <summary>
    /// The reply is raised through SessionListResponseReceived with its return code.
    /// </summary>
    public void RequestSessionList()
    {
        CallOperation(OpCode.SessionList);
    }

    /// <summary>
    /// OnOperationResponse has no SessionInfo case, so the reply reaches listeners only through
    /// OperationResponseReceived.
    /// </summary>
    public void RequestSessionInfo(Guid sessionId)
    {
        var request = new SessionInfoRequest();
        request.SessionId = sessionId;
        CallOperation(OpCode.SessionInfo, request);
        Debug.Log("TwitchClient: Sent RequestSessionInfo - ID[" +
                  sessionId.ToString() + "]");
    }

    /// <summary>
    /// Virtual hook; an override that skips this body stops ServerCommandReceived from firing.
    /// </summary>
    public virtual void OnSendCommand(string command)
    {
        if (ServerCommandReceived != null)
        {
            ServerCommandReceived(command);
        }
    }

    public virtual void OnChatMessage(ChatMessage chatMessage)
    {
        if (ChatMessageReceived != null)
        {
            ChatMessageReceived(chatMessage);
        } 
        // Runs even with no subscribers, and inside OnEvent's try, so a failure here is logged and
        // stops EventReceived for this event.
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.Chat.AddMessage(chatMessage);
    }
}
