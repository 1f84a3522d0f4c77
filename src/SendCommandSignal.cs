/*
 * Signal type carrying one string argument to its listeners.
 */
using strange.extensions.signal.impl;

public class SendCommandSignal : Signal<string>
{
}
