/*
 * Signal type whose listeners receive a single string argument.
 */
using strange.extensions.signal.impl;

namespace Twitch.Client.Signals.PresenceBar
{
	public class AddToPartySignal : Signal<string>
	{
	}
}
