/*
 * Signal type passing a single bool to listeners when dispatched.
 */
using strange.extensions.signal.impl;

public class ShowPresenceBarSignal : Signal<bool>
{
}
