/*
 * Declares a StrangeIoC signal carrying a NavigableType and a bool per dispatch.
 */
using strange.extensions.signal.impl;

public class NavigationSignal : Signal<NavigableType, bool> { }
