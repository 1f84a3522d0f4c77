/*
 * Declares a StrangeIoC signal carrying one string payload to its listeners.
 */
using strange.extensions.signal.impl;

public class WeaponTreeRequestMidLevelDataSignal : Signal<string> { }
