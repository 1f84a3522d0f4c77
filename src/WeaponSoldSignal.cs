/*
 * Declares a StrangeIoC signal whose listeners receive one string per dispatch.
 */
using strange.extensions.signal.impl;

public class WeaponSoldSignal : Signal<string> { }
