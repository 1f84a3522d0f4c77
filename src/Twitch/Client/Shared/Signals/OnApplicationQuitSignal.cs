/*
 * Parameterless signal; RootContext binds the root view's own instance for injection.
 */
using strange.extensions.signal.impl;

namespace Twitch.Client.Shared.Signals
{
    public class OnApplicationQuitSignal : Signal
    {
    }
}
