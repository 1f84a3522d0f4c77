/*
 * Keeps one selection marker created lazily from a prefab and moves it onto whichever object is
 * passed to AttachBrackets. It also tracks a single selected loadout tile and switches its
 * selected-state object on or off.
 */
using Twitch;
using UnityEngine;

public abstract partial class BaseLoadoutView : BaseView
{
	public GameObject Brackets
	{
		get
		{
			// The prefab is created on first access only, and every later read reuses that same
			// instance.
			if (this.brackets == null)
			{
				this.brackets = GameObjectUtilities.CreatePrefab(BaseLoadoutView.LoadoutBracketPrefabPath, null);
			}
			return this.brackets;
		}
	}

	public bool DoBracketsFuckingExist()
	{
		// Reads the backing field rather than Brackets, so asking does not create the prefab.
		return this.brackets != null;
	}

	public virtual void DataBind()
	{
	}

	public void SelectItemTile(LoadoutTile tile)
	{
		if (this.selectedTile != null)
		{
			NGUITools.SetActive(this.selectedTile.SelectedState.gameObject, false);
		}
		this.selectedTile = tile;
		// A disabled tile still becomes the selected tile, but it gets no highlight and no
		// Selected call.
		if (!tile.IsDisabled)
		{
			NGUITools.SetActive(this.selectedTile.SelectedState.gameObject, true);
			this.selectedTile.Selected();
		}
	}

	public LoadoutTile GetSelectedItemTile()
	{
		return this.selectedTile;
	}

	public void DeselectItemTile()
	{
		if (this.selectedTile != null)
		{
			NGUITools.SetActive(this.selectedTile.SelectedState.gameObject, false);
			this.selectedTile = null;
		}
	}

	public void AttachBrackets(GameObject parent)
	{
		// A null parent only disables the brackets, and attaching to the current parent again does
		// nothing.
		if (parent == null)
		{
			NGUITools.SetEnabled(this.Brackets, false);
		}
		else if (this.Brackets.transform.parent != parent.transform)
		{
			NGUITools.SetEnabled(this.Brackets, true);
			NGUITools.SetActive(this.Brackets, false);
			GameObjectUtilities.AttachToParent(this.Brackets, parent);
			NGUITools.SetActive(this.Brackets, true);
		}
	}

	static BaseLoadoutView()
	{
		BaseLoadoutView.BRACKETS_PREFAB_PATH = BaseLoadoutView.LoadoutBracketPrefabPath;
	}
}
