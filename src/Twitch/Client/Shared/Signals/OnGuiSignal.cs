/*
 * Parameterless signal; RootContext injects the root view's existing instance of it.
 */
using strange.extensions.command.api;
using strange.extensions.signal.impl;
namespace Twitch.Client.Shared.Signals
{
    public class OnGuiSignal : Signal
    {
    }
}
