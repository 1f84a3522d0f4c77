/*
 * Signal type with no payload, dispatched to listeners without arguments.
 */
using strange.extensions.signal.impl;

public class BaseLoginSignal : Signal
{
}
