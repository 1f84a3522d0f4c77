/*
 * Parameterless signal; dispatching it notifies listeners without any arguments.
 */
using strange.extensions.command.api;
using strange.extensions.signal.impl;
using UnityEngine;
namespace Twitch.Client.Shared.Signals
{
    public class OnLevelWasLoadedSignal : Signal
    {
    }
}
