using Twitch;
using strange.extensions.signal.impl;
/// <summary>
/// Request for inventory item definitions.
/// </summary>
public class RequestInventoryItemDefinitionsSignal : Signal<GameItemTagCodes[]> { }
