/*
 * Signal with a single string payload, bound cross-context as a singleton in RootContext.
 */
using strange.extensions.signal.impl;

public class BuyCrateSignal : Signal<string>
{
}
