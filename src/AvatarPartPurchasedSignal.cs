/*
 * Declares a StrangeIoC signal type whose dispatch passes one string to listeners.
 */
using strange.extensions.signal.impl;

public class AvatarPartPurchasedSignal : Signal<string> { }
