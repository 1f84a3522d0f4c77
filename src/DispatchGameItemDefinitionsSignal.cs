using System.Collections.Generic;
using strange.extensions.signal.impl;
/// <summary>
/// Dispatch Game Item Definitions was requested
/// </summary>
public class DispatchGameItemDefinitionsSignal : Signal<ItemTileData.ItemType, IEnumerable<ItemTileData>> { }
