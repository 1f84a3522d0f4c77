/*
 * Signal carrying a string; RootContext runs AddFriendCommand on each dispatch.
 */
using strange.extensions.signal.impl;
using Twitch;

namespace Twitch.Client.Signals.PresenceBar
{
    public class AddFriendSignal : Signal<string>
    {
    }
}
