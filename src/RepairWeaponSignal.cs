/*
 * Declares a StrangeIoC signal type that hands one string to listeners.
 */
using Twitch.DataContracts.Profile;
using strange.extensions.signal.impl;
public class RepairWeaponSignal : Signal<string> {

}
