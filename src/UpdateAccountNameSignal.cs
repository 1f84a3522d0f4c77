/*
 * Declares a parameterless StrangeIoC signal; listeners receive no data on dispatch.
 */
using strange.extensions.signal.impl;

public class UpdateAccountNameSignal : Signal { }
