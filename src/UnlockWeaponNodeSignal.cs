/*
 * Declares a StrangeIoC signal carrying a string, a short and a bool.
 */
using strange.extensions.signal.impl;
public class UnlockWeaponNodeSignal : Signal<string, short, bool> { }
