using strange.extensions.signal.impl;
/// <summary>
/// Request for inventory loadout data
/// </summary>
public class RequestLoadoutDataSignal : Signal { }
