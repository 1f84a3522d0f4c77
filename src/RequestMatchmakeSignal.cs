using Twitch.DataContracts.HomeServer;
using strange.extensions.signal.impl;
/// <summary>
/// Request for Game Matchmaking
/// </summary>
public class RequestMatchmakeSignal : Signal<MatchmakeRequest> { }
