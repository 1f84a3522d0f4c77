using UnityEngine;

public partial class Shop
{
	public GameObject ComingSoonScreen;
	public string ComingSoonImageName;
	public UITexture ComingSoonTexture;
	public DetailsPanel DetailsPanel;
	public Inventory ShopInventory;
}
