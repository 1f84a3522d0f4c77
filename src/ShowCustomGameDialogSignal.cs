/*
 * Declares a StrangeIoC signal whose dispatch passes one bool to listeners.
 */
using Twitch;
using strange.extensions.signal.impl;
public class ShowCustomGameDialogSignal : Signal<bool>{ }
