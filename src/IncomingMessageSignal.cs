/*
 * Signal carrying a ChatMessageChannel, a string and a Tuple2 of Guid and string.
 */
using strange.extensions.command.api;
using strange.extensions.signal.impl;
using System;
using Twitch;
using Twitch.DataContracts;

public class IncomingMessageSignal : Signal<ChatMessageChannel, string, Tuple2<Guid, string>>
{
}
