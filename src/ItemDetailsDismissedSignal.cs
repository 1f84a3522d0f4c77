/*
 * Parameterless signal shared across contexts through RootContext's singleton binding.
 */
using strange.extensions.signal.impl;

public class ItemDetailsDismissedSignal : Signal
{
}
