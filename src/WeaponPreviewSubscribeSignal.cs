using strange.extensions.signal.impl;
using Twitch;

/// <summary>
/// Names the weapon the preview shows; null leaves the preview as it is.
/// </summary>
public class WeaponPreviewSubscribeSignal : Signal<WeaponDefinition> { }
