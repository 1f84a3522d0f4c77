/*
 * Declares a parameterless StrangeIoC signal whose listeners take no arguments.
 */
using strange.extensions.signal.impl;
public class UpdateWalletSignal: Signal { }
