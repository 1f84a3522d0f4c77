/*
 * Binds an avatar part definition into a loadout tile by setting its name, tier, slot label, stat
 * label, premium bar and image, and marks the tile as new while the item is unviewed. With a
 * player part, the tile is tracked by part index in the AvatarParts viewed list, but only when
 * IsOwned confirms that index holds this Id. Without one, it is tracked by definition Id in the
 * ShopAll list. Each path adds its listener at most once, guarded by a flag, and removes it when
 * its id is reported viewed, which clears the new state. Selected adds the item to whichever
 * viewed list matches IsOwned.
 */
using System;
using System.Linq;
using Twitch;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class AvatarItemLoadoutTile : LoadoutTile
{
    static AvatarItemLoadoutTile()
    {
        PrefabPath = "Prefabs/UI/Loadout/ArmorLoadoutTile";
    }

    /// <summary>
    /// Puts the localized body-slot label that DataBind stored in slotText in place of the item
    /// name, so it only has meaning after DataBind.
    /// </summary>
    public void ShowSlotText()
    {
        ItemName.text = this.slotText;
    }

    public void ShowStatLabel()
    {
    }

    public override void DataBind(MarketplaceItemDefinition itemDef, object playerPart = null)
    {
        // Definitions of any other type skip all tile-specific binding and go straight to the base
        // DataBind.
        if (itemDef is AvatarPartDefinition)
        {
            var armorItem = (AvatarPartDefinition)itemDef;
            // A null playerPart stays null and selects the shop branch below; a non-null value of
            // another type makes this cast throw InvalidCastException.
            var avatarPart = (AvatarPart)playerPart;

            bool isPremium = armorItem.Tags.Contains(GameItemTagCodes.SeasonTwoItem);

            if (PremiumBar != null)
            {
                NGUITools.SetEnabled(PremiumBar, isPremium);
            }

            if (avatarPart != null)
            {
                if (TierValue != null)
                {
                    TierValue.text = "T" + armorItem.Tier;
                }
                // The index and Id recorded here are what IsOwned, Selected and
                // OnUpdatedLocalViewed compare against, so they must be set before the IsOwned
                // check.
                avatarPartIndex = avatarPart.Index;
                ID = itemDef.Id;

                // A player part whose profile entry at this index carries a different Id is not
                // owned here and gets no new marker.
                if (IsOwned() && !SingletonBehaviour<NewItemNotificationManager>.Instance.AvatarParts.HasBeenViewed(avatarPartIndex))
                {
                    // The flag keeps repeated DataBind calls on the same tile from adding the same
                    // listener twice.
                    if (!hasBeenViewedCallbackRegistered)
                    {
                        SingletonBehaviour<NewItemNotificationManager>.Instance.AvatarParts.OnUpdatedLocalViewed.AddListener(OnUpdatedLocalViewed);
                        hasBeenViewedCallbackRegistered = true;
                    }

                    SetNewState(true);
                }
            }
            else
            {
                if (TierValue != null)
                {
                    TierValue.text = "T" + armorItem.Tier;
                }

                // Without a player part the tile stands for a shop item, so viewed state is keyed
                // by the definition Id rather than by a part index.
                if (!SingletonBehaviour<NewItemNotificationManager>.Instance.ShopAll.HasBeenViewed(itemDef.Id))
                {
                    if (!hasBeenViewedShopCallbackRegistered)
                    {
                        SingletonBehaviour<NewItemNotificationManager>.Instance.ShopAll.OnUpdatedLocalViewed.AddListener(OnUpdatedLocalViewedShop);
                        hasBeenViewedShopCallbackRegistered = true;
                    }

                    SetNewState(true);
                }
            }

            ID = itemDef.Id;

            // The enum member name is built from the slot, e.g. slot Helmet looks up Label_Helmet;
            // Enum.Parse throws ArgumentException if LocStrings has no such member.
            slotText = LocDataManager.GetString((LocStrings)Enum.Parse(typeof(LocStrings), "Label_" + armorItem.BodySlot.ToString()));

            ItemName.text = armorItem.Name;

            ItemName.ShrinkFontToFit(180, 16);

            if (StatLabel != null)
            {
                // Slots not listed here leave StatLabel holding whatever text it had before.
                switch (armorItem.BodySlot)
                {
                    case BodyPartSlots.Legs: StatLabel.text = LocDataManager.GetString(LocStrings.Stat_Status); break;
                    case BodyPartSlots.Helmet: StatLabel.text = LocDataManager.GetString(LocStrings.Stat_Airstrike); break;
                    case BodyPartSlots.Gloves: StatLabel.text = LocDataManager.GetString(LocStrings.Stat_Respawns); break;
                    case BodyPartSlots.Torso: StatLabel.text = LocDataManager.GetString(LocStrings.Stat_Shields); break;
                    case BodyPartSlots.Club: StatLabel.text = LocDataManager.GetString(LocStrings.Stat_TastyHeadshots); break;
                }
            }

            LoadImage(armorItem.TileImage);
        }

        // Base binding runs last, after the avatar-specific fields are set, and also runs for
        // definitions that are not avatar parts.
        base.DataBind(itemDef, playerPart);
    }

    public override void AssignHandlers(ILoadoutTileHandler handler, ItemTileData tileData)
    {
        handler.AssignAvatarPartHandlers(this, tileData);
    }

    public override void Selected()
    {
        base.Selected();

        // Ownership picks the list: owned parts are marked viewed by index, all others by
        // definition Id, matching the listener DataBind registered.
        if (IsOwned())
        {
            SingletonBehaviour<NewItemNotificationManager>.Instance.AvatarParts.AddHasBeenViewed(avatarPartIndex);
        }
        else
        {
            SingletonBehaviour<NewItemNotificationManager>.Instance.ShopAll.AddHasBeenViewed(ID);
        }
    }

    /// <summary>
    /// Listener for AvatarParts viewed updates; ids for other part indices are ignored, so only
    /// this tile's index clears its marker.
    /// </summary>
    void OnUpdatedLocalViewed(int id)
    {
        if (id == avatarPartIndex)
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
        // Removing only while registered keeps the flag in step with the listener list, so a later
        // DataBind can register again.
        if (hasBeenViewedCallbackRegistered)
        {
            SingletonBehaviour<NewItemNotificationManager>.Instance.AvatarParts.OnUpdatedLocalViewed.RemoveListener(OnUpdatedLocalViewed);
            hasBeenViewedCallbackRegistered = false;
        }

        SetNewState(false);
    }

    void HasBeenViewedShop()
    {
        if (hasBeenViewedShopCallbackRegistered)
        {
            SingletonBehaviour<NewItemNotificationManager>.Instance.ShopAll.OnUpdatedLocalViewed.RemoveListener(OnUpdatedLocalViewedShop);
            hasBeenViewedShopCallbackRegistered = false;
        }

        SetNewState(false);
    }

    public override bool IsOwned()
    {
        // Both conditions are needed: ContainsKey avoids the indexer failing on a missing key, and
        // the Id comparison rejects a different item held at the same index.
        return ProfileManager.Profile.Avatar.PartsByIndex.ContainsKey(avatarPartIndex) &&
            ProfileManager.Profile.Avatar.PartsByIndex[avatarPartIndex].Id == ID;
    }
}
