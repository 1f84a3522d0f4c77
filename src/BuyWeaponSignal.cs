/*
 * Signal carrying one string, bound in RootContext as a cross-context singleton.
 */
using strange.extensions.command.api;
using strange.extensions.signal.impl;

public class BuyWeaponSignal : Signal<string>
{
}
