/*
 * Parameterless signal bound in RootContext as a shared cross-context singleton.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Twitch.Client.Shared.Model;
using Twitch.Client.Model;

namespace Twitch.Client.Shared.Signals.LoadingOverlay
{
    public class LoadingOverlayHideSignal : Signal
    {
    }
}
