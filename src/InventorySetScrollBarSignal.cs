using strange.extensions.signal.impl;
/// <summary>
/// Set the current scroll bar to the this percentage.
/// </summary>
public class InventorySetScrollBarSignal : Signal <float> { }
