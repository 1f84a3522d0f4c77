/*
 * Declares a StrangeIoC signal that hands a single ModVo to its listeners.
 */
using strange.extensions.signal.impl;
public class WeaponPreviewModPreviewSignal : Signal<ModVo> { }
