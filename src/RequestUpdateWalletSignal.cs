/*
 * Declares a parameterless StrangeIoC signal; listeners receive nothing when it is dispatched.
 */
using strange.extensions.signal.impl;
public class RequestUpdateWalletSignal: Signal { }
