/*
 * Declares a StrangeIoC signal type whose dispatch passes a single int.
 */
using strange.extensions.signal.impl;

public class PwnIndexChangedSignal: Signal<int> { }
