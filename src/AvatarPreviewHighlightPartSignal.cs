/*
 * Signal carrying one int; RootContext binds it as a cross-context singleton.
 */
using strange.extensions.signal.impl;

public class AvatarPreviewHighlightPartSignal : Signal<int>
{
}
