/*
 * Declares a StrangeIoC signal that hands a single bool to its listeners.
 */
using strange.extensions.signal.impl;
using Twitch;
public class ShowCustomMapDialogSignal: Signal<bool> { }
