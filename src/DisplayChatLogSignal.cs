/*
 * Signal with one bool payload, bound as a cross-context singleton in RootContext.
 */
using strange.extensions.signal.impl;

public class DisplayChatLogSignal : Signal<bool>
{
}
