/*
 * Signal carrying a string and a Unity Color; RootContext shares one cross-context instance.
 */
using UnityEngine;
using strange.extensions.signal.impl;
public class AddMessageToChatLogSignal : Signal<string, Color>
{
}
