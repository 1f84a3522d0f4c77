/*
 * Declares a StrangeIoC signal that passes one WeaponTreeWeaponNodeVO to listeners.
 */
using strange.extensions.signal.impl;
public class WeaponTreeMidLevelDataUpdatedSignal : Signal<WeaponTreeWeaponNodeVO> { }
