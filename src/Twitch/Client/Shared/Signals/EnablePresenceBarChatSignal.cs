/*
 * Signal carrying a single bool to its listeners on each dispatch.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Twitch.Client.Shared.Model;
using Twitch.Client.Model;
using strange.extensions.command.api;

namespace Twitch.Client.Shared.Signals
{
    public class EnablePresenceBarChatSignal : Signal<bool>
    {
    }
}
