/*
 * Parameterless signal; dispatching it notifies listeners without passing any arguments.
 */
using strange.extensions.command.api;
using strange.extensions.signal.impl;

public class BindAvatarToProfileSignal : Signal
{
}
