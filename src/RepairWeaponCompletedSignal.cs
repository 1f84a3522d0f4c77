/*
 * Declares a StrangeIoC signal whose dispatch passes a Weapon and its WeaponDefinition.
 */
using Twitch;
using Twitch.DataContracts.Profile;
using strange.extensions.signal.impl;
public class RepairWeaponCompletedSignal : Signal<Weapon, WeaponDefinition> {

}
