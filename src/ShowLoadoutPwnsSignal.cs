/*
 * Declares a StrangeIoC signal whose listeners receive one bool per dispatch.
 */
using strange.extensions.signal.impl;
public class ShowLoadoutPwnsSignal : Signal<bool> { }
