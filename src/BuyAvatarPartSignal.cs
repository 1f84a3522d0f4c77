/*
 * Signal carrying one string; RootContext binds one shared cross-context instance.
 */
using strange.extensions.command.api;
using strange.extensions.signal.impl;

public class BuyAvatarPartSignal : Signal<string>
{
}
