/*
 * Parameterless signal marked for cross-context implicit binding; RootContext binds
 * ExitGameCommand to it.
 */
using strange.extensions.command.api;
using strange.extensions.signal.impl;
using strange.extensions.injector.api;
namespace Twitch.Client.Shared.Signals
{
    [Implements(InjectionBindingScope.CROSS_CONTEXT)]
    public class ExitGameSignal: Signal
    {
    }
}
