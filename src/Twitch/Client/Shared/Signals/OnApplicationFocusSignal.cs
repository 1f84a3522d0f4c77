/*
 * Signal carrying one bool to its listeners each time it is dispatched.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace Twitch.Client.Shared.Signals
{
    public class OnApplicationFocusSignal : Signal<bool>
    {
    }
}
