/*
 * Declares a StrangeIoC signal that passes one ItemTileData.ItemType to listeners.
 */
using strange.extensions.signal.impl;

public class DispatchLoadoutChangedSignal : Signal<ItemTileData.ItemType> { }
