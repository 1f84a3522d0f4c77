/*
 * Parameterless signal, bound as a cross-context singleton in RootContext.
 */
using strange.extensions.signal.impl;

public class HideItemDetailsSignal : Signal
{
}
