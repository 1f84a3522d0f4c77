/*
 * Strange signal carrying a PlayerKilled message; GameSessionContext binds it as a singleton.
 */
using Twitch.DataContracts.GameServer;
using strange.extensions.signal.impl;

public class LocalPlayerKilledSignal : Signal<PlayerKilled> {
}
