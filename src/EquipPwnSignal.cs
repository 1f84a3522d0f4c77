/*
 * Declares a StrangeIoC signal carrying a string and an int per dispatch.
 */
using strange.extensions.signal.impl;

public class EquipPwnSignal: Signal<string, int> { }
