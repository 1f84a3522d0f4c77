/*
 * Signal reusing the friend-join payload of account, server address and session.
 */
using strange.extensions.signal.impl;
using Twitch.Client.Shared.Signals;

namespace Twitch.Client.Signals.PresenceBar
{
	public class SpectateSignal : Signal<JoinFriendSignalStruct>
	{
	}
}
