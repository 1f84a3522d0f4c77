/*
 * Declares a StrangeIoC signal whose dispatch passes a single string to listeners.
 */
using strange.extensions.signal.impl;

public class SellAvatarPartSignal : Signal<string> { }
