/*
 * Signal with one bool payload; RootContext binds it as a cross-context singleton.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Twitch.Client.Shared.Model;
using Twitch.Client.Model;
using strange.extensions.command.api;

namespace Twitch.Client.Signals
{
    public class ChatLogScrimRequiredSignal : Signal<bool>
    {
    }
}
