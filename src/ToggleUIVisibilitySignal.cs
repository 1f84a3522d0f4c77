/*
 * Strange signal carrying a NavigableType and a bool; the session context binds it as a singleton.
 */
using strange.extensions.signal.impl;

public class ToggleUIVisibilitySignal : Signal<NavigableType, bool> {
}
