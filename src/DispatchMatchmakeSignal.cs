using ExitGames.Client.Photon;
using Twitch.DataContracts;
using Twitch.DataContracts.HomeServer;
using strange.extensions.signal.impl;
/// <summary>
/// Dispatch Matchmake was requested
/// </summary>
public class DispatchMatchmakeSignal : Signal<OpCode, ReturnCode, OperationResponse> { }
