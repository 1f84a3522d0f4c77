using System;

public partial class InventoryTopLevelCategoryTile
{
	public bool Folded;
	public strange.extensions.signal.impl.Signal<Enum> FoldSignal;
	public static string PrefabPath;
	public strange.extensions.signal.impl.Signal<Enum> UnfoldSignal;
}
