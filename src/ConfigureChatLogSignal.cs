/*
 * Holds chat log settings and defines the signal that carries them. The resizer and close-button
 * flags default to true, and each nullable field may stay null, distinct from any real value.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Twitch;
using Twitch.DataContracts;

public class ChatLogConfig
{
    public bool ShowResizer = true;
    public bool ShowCloseButton = true;
    public bool? IsSticky;
    public float? VerticalExtent;
    public float? WidthInPixels;
    public bool? Enabled;
    public Vector3? Location;
    public ChatMessageChannel? ActiveChannel;
}

public class ConfigureChatLogSignal : Signal<ChatLogConfig>
{
}
