/*
 * Payload-free signal whose Implements attribute requests cross-context binding scope for
 * injection.
 */
using strange.extensions.injector.api;
using strange.extensions.signal.impl;

namespace Twitch.Client.Shared.Signals
{
	[Implements(InjectionBindingScope.CROSS_CONTEXT)]
	public class RestartGameSignal : Signal
	{
	}
}
