/*
 * Parameterless signal; RootContext binds one instance shared by all contexts.
 */
using strange.extensions.signal.impl;

public class RefreshItemDetailsSignal : Signal
{
}
