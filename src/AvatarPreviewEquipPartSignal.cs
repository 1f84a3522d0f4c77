/*
 * Signal carrying a string and a bool; RootContext binds one shared cross-context instance.
 */
using strange.extensions.signal.impl;

public class AvatarPreviewEquipPartSignal : Signal<string, bool>
{
}
