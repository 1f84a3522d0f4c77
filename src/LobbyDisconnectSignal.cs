/*
 * Declares a parameterless StrangeIoC signal; dispatch passes no data to listeners.
 */
using strange.extensions.signal.impl;

public class LobbyDisconnectSignal : Signal { }
