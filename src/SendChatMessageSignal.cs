/*
 * Signal type carrying a SendChatRequest object to its listeners.
 */
using strange.extensions.signal.impl;
using Twitch.DataContracts;

public class SendChatMessageSignal : Signal<SendChatRequest>
{
}
