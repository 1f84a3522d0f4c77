/*
 * Parameterless signal; RootContext binds it to ContactHomeServerCommand, which runs on each
 * dispatch.
 */
using strange.extensions.signal.impl;
namespace Twitch.Client.Shared.Signals
{
    public class ContactHomeServerSignal : Signal
    {
    }
}
