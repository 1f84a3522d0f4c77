/*
 * Strange signal carrying the GameTypes value of a started session.
 */
using Twitch;
using strange.extensions.signal.impl;

public class GameSessionStartedSignal : Signal<GameTypes> {
}
