/*
 * Parameterless signal bound in RootContext as a cross-context singleton.
 */
using strange.extensions.signal.impl;

public class ClientPrefsLoadedSignal : Signal
{
}
