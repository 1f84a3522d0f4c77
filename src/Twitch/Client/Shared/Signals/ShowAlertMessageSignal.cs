/*
 * Signal carrying a string and a Color, bound with cross-context scope through the Implements
 * attribute.
 */
using strange.extensions.injector.api;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Twitch.Client.Shared.Signals
{
	[Implements(InjectionBindingScope.CROSS_CONTEXT)]
	public class ShowAlertMessageSignal : Signal<string, Color>
	{
	}
}
