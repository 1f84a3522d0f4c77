/*
 * Parameterless signal marked with Implements for cross-context implicit binding; RootContext adds
 * no explicit binding of its own.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Twitch.Client.Shared.Model;
using Twitch.Client.Model;
using strange.extensions.injector.api;

namespace Twitch.Client.Shared.Signals.LoadingOverlay
{
    [Implements(InjectionBindingScope.CROSS_CONTEXT)]
    public class LoadingOverlayFadeInSignal: Signal
    {

    }
}
