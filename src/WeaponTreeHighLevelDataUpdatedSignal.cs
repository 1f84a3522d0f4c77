/*
 * Declares a StrangeIoC signal carrying two lists of WeaponTreeWeaponNodeVO per dispatch.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;
public class WeaponTreeHighLevelDataUpdatedSignal: Signal<List<WeaponTreeWeaponNodeVO>,List<WeaponTreeWeaponNodeVO>> { }
