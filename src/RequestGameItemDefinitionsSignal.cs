using Twitch;
using strange.extensions.signal.impl;
/// <summary>
/// Request for game item definitions.
/// </summary>
public class RequestGameItemDefinitionsSignal : Signal<GameItemTagCodes[]> { }
