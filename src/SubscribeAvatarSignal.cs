/*
 * A strange signal type whose listeners receive one UITexture.
 */
using strange.extensions.signal.impl;
using UnityEngine;

public class SubscribeAvatarSignal : Signal<UITexture>
{
}
