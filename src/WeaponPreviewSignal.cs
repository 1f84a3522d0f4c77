/*
 * Declares a StrangeIoC signal whose dispatch passes one WeaponDefinition to listeners.
 */
using strange.extensions.signal.impl;
using Twitch;
using Twitch.DataContracts;
public class WeaponPreviewSignal : Signal<WeaponDefinition> { }
