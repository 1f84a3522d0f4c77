/*
 * Declares a StrangeIoC signal whose dispatch passes a string and an int.
 */
using strange.extensions.signal.impl;

public class EquipAvatarPartSignal : Signal<string, int> { }
