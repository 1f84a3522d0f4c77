/*
 * A strange signal type that passes one UITexture to its listeners.
 */
using strange.extensions.signal.impl;
using UnityEngine;

public class SubscribeBackgroundSignal : Signal<UITexture>
{
}
