/*
 * Parameterless signal that RootContext binds to a pooled MemoryCleanupCommand.
 */
using strange.extensions.command.api;
using strange.extensions.signal.impl;
using strange.extensions.injector.api;
namespace Twitch.Client.Shared.Signals
{
    public class MemoryCleanupSignal: Signal
    {
    }
}
