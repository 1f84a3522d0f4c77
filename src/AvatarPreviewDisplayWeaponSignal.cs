/*
 * Signal with one bool payload, bound in RootContext as a cross-context singleton.
 */
using strange.extensions.signal.impl;

public class AvatarPreviewDisplayWeaponSignal : Signal<bool>
{
}
