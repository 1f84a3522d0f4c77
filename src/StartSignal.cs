/*
 * Declares a parameterless StrangeIoC signal; dispatching it passes no arguments to listeners.
 */
using strange.extensions.signal.impl;

public class StartSignal : Signal { }
