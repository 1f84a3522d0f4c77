/*
 * Fills the pwn details panel from a PwnDefinition: name, duration, coin cost, equip state and a
 * scrollable list of the avatar parts its drop loot table can give. It then fetches the tile image
 * asynchronously, and OnLoad applies it. The mediator instantiates the panel from PrefabPath and
 * calls DataBind through ShowDetails.
 */
using Twitch;
using System.Linq;
using UnityEngine;

public partial class PwnDetailPanel : UnityEngine.MonoBehaviour {

	static PwnDetailPanel() {
		PrefabPath = "Prefabs/UI/DetailsPanel/PwnDetails";
	}

	/// <summary>
	/// Records the pwn's Id so the mediator's button handlers can read it from this panel.
	/// </summary>
	public void DataBind( PwnDefinition pwnDef ) {
		this.ID = pwnDef.Id;
		
		this.PwnName.text = pwnDef.Name;
		// The duration is shown as the raw number followed by the localized word for seconds, for
		// example "5 " plus that word.
		this.DurationText.text = (pwnDef.Duration).ToString() + " " +LocDataManager.GetString(LocStrings.Seconds);
		this.ShopBuyButton.SetText(pwnDef.CoinCost.ToString(), false);
		
		ItemTileData tileData = new ItemTileData(pwnDef, null);
		// An already equipped pwn gets a disabled equip button, and the button's colour is updated
		// to match.
		this.EquipButton.isEnabled = !tileData.IsEquipped;
		EquipButton.UpdateColor(EquipButton.isEnabled,true);
		
		string dropLootTableId = pwnDef.DropLootTable;
		var lootTable = GlobalGameData.Data.LootTablesByID[dropLootTableId];
		
		DroppedItemsTable.repositionNow = true;
		// Old tiles are destroyed and the scroll position is reset before refilling, so a rebind
		// does not keep the previous pwn's parts.
		GameObjectUtilities.DestroyAllChildren(DroppedItemsTable.transform, false);
		DroppedItemsTable.Reposition();
		DraggablePanel.ResetPosition ();

		// Parts are listed by ascending Tier, one tile per part.
		var possibleItems = lootTable.GetAllPossibleAvatarParts().OrderBy(partDef => partDef.Tier);
		
		foreach (var partDef in possibleItems)
		{
			var droppedItemWidget = GameObjectUtilities.CreatePrefab<PwnDetailsAvatarItemTile>( PwnDetailsAvatarItemTile.PREFAB_PATH, DroppedItemsTable.transform );
			droppedItemWidget.DataBind(partDef);
		}
		UpdateTextMeshClipping (PartsPanel);
		DroppedItemsTable.repositionNow = true;
		DraggablePanel.resetPositionNow = true;

		WebTextureManager.GetWebTexture( pwnDef.TileImage, null, OnLoad);

	}
	void OnLoad( WebTexture webTexture )
	{
		// The texture object is deactivated before the new image is assigned and then reactivated.
		NGUITools.SetActive(this.Texture.gameObject, false);
		this.Texture.mainTexture = webTexture.Image;
		NGUITools.SetActive(this.Texture.gameObject, true);
	}
	private void UpdateTextMeshClipping (UIPanel panel) {	
		float clipPanelTop = 0f;
		clipPanelTop = DraggablePanel.panel.clipRange.w;
		// These fixed values are written to the _UpperClipY and _LowerClipY properties of every
		// TextMesh material under the panel.
		float replacementValueTop     = 0.497f;
		float replacementValueBottom = 0.16f;

		foreach(TextMesh text in panel.GetComponentsInChildren<TextMesh> () ) {
			text.GetComponent<Renderer>().material.SetFloat("_UpperClipY",replacementValueTop);
			text.GetComponent<Renderer>().material.SetFloat("_LowerClipY",replacementValueBottom);
		}
	}
}
