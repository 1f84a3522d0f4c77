/*
 * Signal carrying an IPopupData and a bool, shared cross-context by RootContext.
 */
using strange.extensions.signal.impl;
using UnityEngine;

public class PopupSignal : Signal<IPopupData, bool>
{
}
