/*
 * Carries any IGameStateData. RootContext runs GoToGameStateCommand on each dispatch, and the
 * Implements attribute marks the signal for cross-context implicit binding.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Twitch.Client.Shared.Model;
using Twitch.Client.Model;
using strange.extensions.command.api;
using strange.extensions.injector.api;

namespace Twitch.Client.Shared.Signals
{
    [Implements(InjectionBindingScope.CROSS_CONTEXT)]
    public class GoToGameStateSignal : Signal<IGameStateData>
    {
    }
}
