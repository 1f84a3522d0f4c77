/*
 * Declares a parameterless StrangeIoC signal; listeners receive no payload when it fires.
 */
using strange.extensions.signal.impl;

public class AvatarPartSoldSignal : Signal { }
