/*
 * Declares a parameterless StrangeIoC signal; its listeners take no arguments at all.
 */
using strange.extensions.signal.impl;
public class ModEquippedSignal : Signal { }
