/*
 * Declares a StrangeIoC signal whose dispatch hands a single ModVo to listeners.
 */
using strange.extensions.signal.impl;
public class BuySkinSignal : Signal<ModVo> { }
