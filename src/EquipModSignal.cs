/*
 * Declares a StrangeIoC signal that hands one ModVo to its listeners.
 */
using strange.extensions.signal.impl;
public class EquipModSignal : Signal<ModVo> { }
