/*
 * Signal carrying one string; RootContext registers one instance shared by all contexts.
 */
using strange.extensions.command.api;
using strange.extensions.signal.impl;

public class BuyPwnSignal : Signal<string>
{
}
