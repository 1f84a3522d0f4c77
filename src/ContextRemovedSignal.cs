/*
 * Declares a parameterless StrangeIoC signal; dispatching it passes nothing to listeners.
 */
using strange.extensions.signal.impl;

public class ContextRemovedSignal : Signal { }
