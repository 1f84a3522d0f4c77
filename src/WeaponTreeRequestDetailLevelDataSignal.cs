/*
 * Declares a StrangeIoC signal type whose dispatch passes a single string.
 */
using strange.extensions.signal.impl;

public class WeaponTreeRequestDetailLevelDataSignal : Signal<string> { }
