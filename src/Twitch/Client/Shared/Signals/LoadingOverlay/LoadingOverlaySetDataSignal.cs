/*
 * Signal carrying a LoadingOverlayData; RootContext shares one instance across contexts.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Twitch.Client.Shared.Model;
using Twitch.Client.Model;

namespace Twitch.Client.Shared.Signals.LoadingOverlay
{
    public class LoadingOverlaySetDataSignal : Signal<LoadingOverlayData>
    {
    }
}
