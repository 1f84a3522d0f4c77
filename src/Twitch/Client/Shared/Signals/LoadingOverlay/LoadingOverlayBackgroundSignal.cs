/*
 * Signal carrying a WebTexture; RootContext binds one shared cross-context instance.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Twitch.Client.Shared.Model;
using Twitch.Client.Model;

namespace Twitch.Client.Shared.Signals.LoadingOverlay
{
    public class LoadingOverlayBackgroundSignal : Signal<WebTexture>
    {
    }
}
