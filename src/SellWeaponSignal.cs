/*
 * Declares a StrangeIoC signal type carrying one string per dispatch.
 */
using strange.extensions.signal.impl;

public class SellWeaponSignal : Signal<string> { }
