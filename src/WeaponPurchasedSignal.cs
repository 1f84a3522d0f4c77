/*
 * Declares a StrangeIoC signal type carrying a single string payload.
 */
using strange.extensions.signal.impl;

public class WeaponPurchasedSignal : Signal<string> { }
