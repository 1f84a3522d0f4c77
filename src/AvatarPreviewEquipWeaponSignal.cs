/*
 * Signal carrying a string and a bool, shared across contexts through RootContext's singleton
 * binding.
 */
using strange.extensions.signal.impl;

public class AvatarPreviewEquipWeaponSignal : Signal<string, bool>
{
}
