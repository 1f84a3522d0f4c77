/*
 * Declares a StrangeIoC signal whose dispatch hands one WeaponSlots value to listeners.
 */
using Twitch;
using strange.extensions.signal.impl;

public class WeaponTreeRequestHighLevelDataSignal : Signal<WeaponSlots> { }
