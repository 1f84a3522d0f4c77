/*
 * Separate signal type, also dispatching one string to its listeners.
 */
using strange.extensions.signal.impl;

namespace Twitch.Client.Signals.PresenceBar
{
	public class RemoveFriendSignal : Signal<string>
	{
	}
}
