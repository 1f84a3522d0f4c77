/*
 * A foldable category tile that starts folded. Select unfolds it and Deselect folds it, and each
 * change swaps the arrow visibility and dispatches its signal with the primary filter. Fold and
 * Unfold act only when the state actually changes. Reset first sets Folded to false, so Fold
 * always runs and resends FoldSignal even for a tile that is already folded.
 */
using System;

public partial class InventoryTopLevelCategoryTile : InventoryCategoryTile
{
	public InventoryTopLevelCategoryTile()
	{
		this.FoldSignal = new strange.extensions.signal.impl.Signal<Enum>();
		this.UnfoldSignal = new strange.extensions.signal.impl.Signal<Enum>();
		// Starts folded without touching the arrows; the first Reset or Unfold sets them.
		this.Folded = true;
	}

	public override void Select()
	{
		if (this.Folded)
		{
			this.Unfold();
		}
	}

	public override void Deselect()
	{
		if (!this.Folded)
		{
			this.Fold();
		}
	}

	public override void Reset()
	{
		this.Folded = false;
		this.Fold();
	}

	private void Fold()
	{
		if (!this.Folded)
		{
			this.Folded = true;
			NGUITools.SetActive(this.DownArrow.gameObject, false);
			NGUITools.SetActive(this.RightArrow.gameObject, true);
			this.FoldSignal.Dispatch(this.PrimaryFilter);
		}
	}

	private void Unfold()
	{
		if (this.Folded)
		{
			this.Folded = false;
			NGUITools.SetActive(this.DownArrow.gameObject, true);
			NGUITools.SetActive(this.RightArrow.gameObject, false);
			this.UnfoldSignal.Dispatch(this.PrimaryFilter);
		}
	}

	static InventoryTopLevelCategoryTile()
	{
		InventoryTopLevelCategoryTile.PrefabPath = "Prefabs/UI/Inventory/CategoryTile";
	}
}
