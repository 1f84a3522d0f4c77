/*
 * Signal with one bool payload, bound cross-context as a singleton in RootContext.
 */
using strange.extensions.command.api;
using strange.extensions.signal.impl;
public class ProfileUpdatedSignal : Signal<bool>
{
}
