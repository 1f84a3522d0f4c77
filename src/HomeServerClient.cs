/*
 * Wraps a Photon UDP peer that talks to a home server and turns the peer's listener callbacks into
 * C# events. The caller runs Connect, waits for Connected, calls Authenticate with a token and
 * waits for Authenticated before sending operations. Update must be called repeatedly, because
 * Photon sends queued operations and dispatches listener callbacks only from Service.
 * Authentication responses are handled here; all other responses and every event are passed on to
 * subscribers.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.HomeServer;

public class HomeServerClient : IPhotonPeerListener
{
    private PhotonPeer peer;

    /// <summary>
    /// Connect and every disconnect status reset both flags.
    /// </summary>
    public bool IsConnected { get; private set; }
    public bool IsAuthenticated { get; private set; }
    public PhotonPeer Peer { get { return peer; } }

    public event Action Connected;
    public event Action Authenticated;
    public event Action Disconnected;

    public event Action<EventCode, EventData> EventReceived;
    public event Action<OpCode, ReturnCode, OperationResponse> OperationResponseReceived;

    public HomeServerClient()
    {
    }

    /// <summary>
    /// Builds a new peer on each call, dropping any earlier one, and connects to port 5056 of the
    /// given address under the application name HomeServer. The result arrives later through
    /// OnStatusChanged.
    /// </summary>
    public void Connect(string homeServerAddress)
    {
        IsConnected = false;
        IsAuthenticated = false;
        peer = new PhotonPeer(this, ExitGames.Client.Photon.ConnectionProtocol.Udp);

        peer.Connect(homeServerAddress + ":5056", "HomeServer");
    }

    /// <summary>
    /// Sends the token as a reliable AuthenticationRequest and needs a connected peer. The outcome
    /// sets IsAuthenticated in OnOperationResponse.
    /// </summary>
    public void Authenticate(string authToken)
    {
        AuthenticationRequest request = new AuthenticationRequest();
        request.Token = authToken;

        peer.OpCustom((byte)OpCode.AuthenticationRequest, request.ToDictionary(), true);
    }

    public void Disconnect()
    {
        if (peer != null)
        {
            peer.Disconnect();
            // Service is called once so the disconnect is processed now rather than at the next
            // Update.
            peer.Service();
        }
    }

    public void Update()
    {
        if (peer != null) { peer.Service(); }
    }

    /// <summary>
    /// Sends an operation with no parameters. Every overload needs Connect to have created the peer
    /// first.
    /// </summary>
    public void SendOpRequest(OpCode opCode, bool sendReliable = true)
    {
        peer.OpCustom((byte)opCode, new Dictionary<byte, object>(), sendReliable);
    }

    public void SendOpRequest(OpCode opCode, DataContract dataContract, bool sendReliable = true)
    {
        Dictionary<byte, object> parameters = dataContract.ToDictionary();
        UnityEngine.Debug.LogFormat("<color=#FFFF00>Op Code <b>{0}</b> called</color>", opCode);
        peer.OpCustom((byte)opCode, parameters, sendReliable);
    }

    /// <summary>
    /// Works like the DataContract overload, but the parameters come from the compact form's
    /// ToParams.
    /// </summary>
    public void SendOpRequest(Twitch.DataContracts.HomeServer.OpCode opCode, Twitch.DataContracts.CompactDataContract compactDataContract, bool sendReliable = true)
    {
        Dictionary<byte, object> parameters = compactDataContract.ToParams();
        UnityEngine.Debug.LogFormat("<color=#FFFF00>Op Code <b>{0}</b> called</color>", opCode);
        peer.OpCustom((byte)opCode, parameters, sendReliable);
    }

    void IPhotonPeerListener.OnEvent(EventData eventData)
    {
        EventCode eventCode = (EventCode)eventData.Code;
        UnityEngine.Debug.LogFormat("<color=#FFFF00>Got event code <b>{0}</b></color>", eventCode);

        if (EventReceived != null)
        {
            EventReceived(eventCode, eventData);
        }
    }

    /// <summary>
    /// For an AuthenticationRequest response, a return code of 0 sets IsAuthenticated and raises
    /// Authenticated. All other responses are forwarded with their codes cast to OpCode and
    /// ReturnCode.
    /// </summary>
    void IPhotonPeerListener.OnOperationResponse(OperationResponse operationResponse)
    {
        OpCode operationCode = (OpCode)operationResponse.OperationCode;
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        UnityEngine.Debug.LogFormat("<color=#FFFF00>Op Code <b>{0}</b> returned <b>{1}</b></color>", operationCode, returnCode);

        if (operationCode == OpCode.AuthenticationRequest)
        {
            IsAuthenticated = operationResponse.ReturnCode == 0;

            if (IsAuthenticated && Authenticated != null)
            {
                Authenticated();
            }
            else if (!IsAuthenticated)
            {
                // A refused sign-in ends the connection, so the connect's failure path runs.
                peer.Disconnect();
            }
        }
        else
        {
            OperationResponseReceived(operationCode, returnCode, operationResponse);
        }
    }

    void IPhotonPeerListener.DebugReturn(DebugLevel level, string message)
    {
        UnityEngine.Debug.Log("HomeServerClient.DebugReturn() - [" + level + "]: " + message);
    }

    /// <summary>
    /// Connect sets IsConnected and raises Connected. The five disconnect codes clear both flags
    /// and raise Disconnected. Any other code is only logged.
    /// </summary>
    void IPhotonPeerListener.OnStatusChanged(StatusCode statusCode)
    {
        switch (statusCode)
        {
            case StatusCode.Connect:
                UnityEngine.Debug.Log("HomeServerConnected");
                IsConnected = true;

                if (Connected != null)
                {
                    Connected();
                }
                break;

            case StatusCode.TimeoutDisconnect:
            case StatusCode.DisconnectByServer:
            case StatusCode.DisconnectByServerUserLimit:
            case StatusCode.DisconnectByServerLogic:
            case StatusCode.Disconnect:
                UnityEngine.Debug.Log("HomeServerClient.OnStatusChanged() - Disconnect Status Code: " + statusCode);
                IsAuthenticated = false;
                IsConnected = false;

                if (Disconnected != null)
                {
                    Disconnected();
                }
                break;

            default:
                UnityEngine.Debug.Log("HomeServerClient.OnStatusChanged() - Unexpected Status Code: " + statusCode);
                break;
        }
    }
}
