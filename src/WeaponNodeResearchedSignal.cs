/*
 * Declares a StrangeIoC signal type that passes one string per dispatch.
 */
using strange.extensions.signal.impl;

public class WeaponNodeResearchedSignal : Signal<string> { }
