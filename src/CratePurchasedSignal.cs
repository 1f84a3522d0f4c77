/*
 * Declares a StrangeIoC signal type carrying one string payload per dispatch.
 */
using strange.extensions.signal.impl;

public class CratePurchasedSignal : Signal<string> { }
