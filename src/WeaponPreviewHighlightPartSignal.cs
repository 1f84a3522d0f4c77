/*
 * Declares a StrangeIoC signal whose dispatch passes a single WeaponModCategory value.
 */
using strange.extensions.signal.impl;
using Twitch;

public class WeaponPreviewHighlightPartSignal : Signal<WeaponModCategory> { }
