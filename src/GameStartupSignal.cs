/*
 * Parameterless signal; dispatching it passes no arguments to its listeners.
 */
using strange.extensions.command.api;
using strange.extensions.signal.impl;

public class GameStartupSignal : Signal
{
}
