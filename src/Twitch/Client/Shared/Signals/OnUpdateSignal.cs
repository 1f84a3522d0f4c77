/*
 * Parameterless signal; RootContext injects the root view's instance and runs a pooled
 * UpdateCommand.
 */
using strange.extensions.command.api;
using strange.extensions.signal.impl;
namespace Twitch.Client.Shared.Signals
{
    public class OnUpdateSignal : Signal
    {
    }
}
