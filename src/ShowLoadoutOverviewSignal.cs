/*
 * Declares a StrangeIoC signal type carrying a single bool payload.
 */
using strange.extensions.signal.impl;
public class ShowLoadoutOverviewSignal : Signal<bool> { }
