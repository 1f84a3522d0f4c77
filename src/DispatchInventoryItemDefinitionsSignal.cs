using System.Collections.Generic;
using strange.extensions.signal.impl;
/// <summary>
/// Dispatch Inventory Item Definitions was requested
/// </summary>
public class DispatchInventoryItemDefinitionsSignal : Signal<ItemTileData.ItemType, IEnumerable<ItemTileData>> { }
