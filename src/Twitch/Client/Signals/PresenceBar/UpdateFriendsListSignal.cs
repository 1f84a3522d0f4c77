/*
 * Signal with no arguments; dispatching it notifies its listeners.
 */
using strange.extensions.signal.impl;

namespace Twitch.Client.Signals.PresenceBar
{
	public class UpdateFriendsListSignal : Signal
	{
	}
}
