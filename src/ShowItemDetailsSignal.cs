/*
 * Signal carrying a MarketplaceItemDefinition plus an untyped object argument; shared
 * cross-context.
 */
using strange.extensions.command.api;
using strange.extensions.signal.impl;
using Twitch;

public class ShowItemDetailsSignal : Signal<MarketplaceItemDefinition, object>
{
}
