/*
 * Signal carrying one string; RootContext binds it as a cross-context singleton.
 */
using strange.extensions.signal.impl;

public class AvatarPreviewPlayPwnSignal : Signal<string>
{
}
