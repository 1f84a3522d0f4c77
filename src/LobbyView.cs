using strange.extensions.mediation.impl;
using Twitch;

/// <summary>
/// Lobby screen hook for navigation; all behaviour comes from Navigable.
/// </summary>
public class LobbyView : Navigable {}
