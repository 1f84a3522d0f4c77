using strange.extensions.signal.impl;
using Twitch;
/**
 * Bool when showing loadout if we should show body parts
 * or the Weapon Slots
 */
public class ShowLoadoutWeaponsSignal : Signal<bool, WeaponSlots?> { }
