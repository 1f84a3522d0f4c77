/*
 * Signal carrying one string; RootContext binds a single shared cross-context instance.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Twitch.Client.Shared.Model;
using Twitch.Client.Model;
using strange.extensions.command.api;

namespace Twitch.Client.Signals.PresenceBar
{
    public class WhisperTargetSignal : Signal<string>
    {
    }
}
