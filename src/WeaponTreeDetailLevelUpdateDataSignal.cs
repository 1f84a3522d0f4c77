/*
 * Declares a StrangeIoC signal passing a Weapon together with its WeaponDefinition.
 */
using Twitch;
using Twitch.DataContracts.Profile;
using strange.extensions.signal.impl;
public class WeaponTreeDetailLevelUpdateDataSignal : Signal<Weapon, WeaponDefinition> { }
