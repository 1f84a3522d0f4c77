using System;

public partial class InventoryTopLevelCategoryTile
{
	public bool Folded;
	public strange.extensions.signal.impl.Signal<Enum> FoldSignal;
	public static string PrefabPath;
	public strange.extensions.signal.impl.Signal<Enum> UnfoldSignal;
	public UISprite DownArrow;
	public UISprite RightArrow;
	/// <summary>
	/// Typed as System.Enum, so any enum value can be stored, boxed.
	/// </summary>
	public Enum PrimaryFilter;
}
