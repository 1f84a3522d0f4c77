using System;
using strange.extensions.signal.impl;
/// <summary>
/// Item type and Item Category were clicked
/// </summary>
public class InventoryCategoryClickedSignal : Signal<Enum, Enum> { }
