/*
 * Fills a loadout tile for a Pwn item: duration text, name and image. If the item is unviewed, it
 * also shows a "new" marker, tracked in the Pwns list when owned and in the ShopAll list
 * otherwise. A listener clears the marker when this id is marked viewed, then removes itself.
 * Selected marks the id viewed in the list that matches ownership.
 */
using Twitch;
using UnityEngine;

public partial class PwnLoadoutTile : LoadoutTile
{
    public static string PrefabPath = "Prefabs/UI/Loadout/PwnLoadoutTile";

	/// <summary>
	/// HACK!!!:::: Our ui fonts are not being drawn in the correct order.
	/// The correct action would be to have all the necessary renders draw in their correct order so transparency 
	/// is done correctly. Disabling the clipping of the text materials for 
	/// these texts seems to solve that problem.
	/// </summary>
    public override void DontClip()
    {
        ItemName.GetComponent<Renderer>().material.SetFloat("_UpperClipY", 1);
        ItemName.GetComponent<Renderer>().material.SetFloat("_LowerClipY", 0);
        StatValue.GetComponent<Renderer>().material.SetFloat("_UpperClipY", 1);
        StatValue.GetComponent<Renderer>().material.SetFloat("_LowerClipY", 0);
    }

    public override void DataBind(MarketplaceItemDefinition itemDef, object playerPart = null)
	{
        // A definition that isn't a Pwn skips all Pwn fields but still reaches base.DataBind.
        PwnDefinition pwnDef = itemDef as PwnDefinition;
        if (pwnDef != null)
        {
            // ID must be set before IsOwned, which looks up ID in the profile.
            ID = itemDef.Id;
			// A Duration of 30 shows as "30" followed by the localized seconds suffix.
			StatValue.text = pwnDef.Duration.ToString() + LocDataManager.GetString(LocStrings.Utility_SecondSufix);
			LoadImage(pwnDef.TileImage);
            ItemName.text = pwnDef.Name;
            ItemName.ShrinkFontToFit(180f, 16, -1);

            if (IsOwned())
            {
                if (!NewItemNotificationManager.Instance.Pwns.HasBeenViewed(ID))
                {
                    // The flag keeps repeated DataBind calls from adding the same listener twice.
                    if (!hasBeenViewedCallbackRegistered)
                    {
                        NewItemNotificationManager.Instance.Pwns.OnUpdatedLocalViewed.AddListener(OnUpdatedLocalViewed);
                        hasBeenViewedCallbackRegistered = true;
                    }

                    SetNewState(true);
                }
            }
            else
            {
                if (!NewItemNotificationManager.Instance.ShopAll.HasBeenViewed(ID))
                {
                    if (!hasBeenViewedShopCallbackRegistered)
                    {
                        NewItemNotificationManager.Instance.ShopAll.OnUpdatedLocalViewed.AddListener(OnUpdatedLocalViewedShop);
                        hasBeenViewedShopCallbackRegistered = true;
                    }

                    SetNewState(true);
                }
            }
        }

        // Builds tileData without playerPart, so the tile data receives null for it.
        base.DataBind(itemDef);
	}

	public override void AssignHandlers(ILoadoutTileHandler handler, ItemTileData tileData)
	{
		handler.AssignPwnHandlers(this, tileData);
	}

	public override void Selected()
	{
		base.Selected();

        // Must use the same list that DataBind chose, or the registered listener never fires.
        if (IsOwned())
        {
            NewItemNotificationManager.Instance.Pwns.AddHasBeenViewed(ID);
        }
        else
        {
            NewItemNotificationManager.Instance.ShopAll.AddHasBeenViewed(ID);
        }
	}

    void OnUpdatedLocalViewed(string id)
    {
        // The manager reports every viewed id, so only this tile's id clears its marker.
        if (id == ID)
        {
            HasBeenViewed();
        }
    }

    void OnUpdatedLocalViewedShop(string id)
    {
        if (id == ID)
        {
            HasBeenViewedShop();
        }
    }

    void HasBeenViewed()
    {
        // Resetting the flag lets a later DataBind register again.
        if (hasBeenViewedCallbackRegistered)
        {
            NewItemNotificationManager.Instance.Pwns.OnUpdatedLocalViewed.RemoveListener(OnUpdatedLocalViewed);
            hasBeenViewedCallbackRegistered = false;
        }

        SetNewState(false);
    }

    void HasBeenViewedShop()
    {
        if (hasBeenViewedShopCallbackRegistered)
        {
            NewItemNotificationManager.Instance.ShopAll.OnUpdatedLocalViewed.RemoveListener(OnUpdatedLocalViewedShop);
            hasBeenViewedShopCallbackRegistered = false;
        }

        SetNewState(false);
    }

	public override bool IsOwned()
	{
		// A Pwn counts as owned when the profile's PWN map contains this tile's ID.
		var result = ProfileManager.Profile.PWNs.ByID;
		return result.ContainsKey(ID);
	}
}
