/*
 * Declares a StrangeIoC signal whose dispatch passes one CraftAvatarResponse to listeners.
 */
using Twitch;
using Twitch.DataContracts.HomeServer;
using strange.extensions.signal.impl;

public class OnSuccessfulCraftSignal: Signal<CraftAvatarResponse> { }
