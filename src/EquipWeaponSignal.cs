/*
 * Declares a StrangeIoC signal type whose dispatch passes one string.
 */
using strange.extensions.signal.impl;

public class EquipWeaponSignal : Signal<string> { }
