/*
 * Declares a StrangeIoC signal whose dispatch hands one ModVo to listeners.
 */
using strange.extensions.signal.impl;
public class UnequipModSignal: Signal<ModVo> { }
