/*
 * Fills a body-part detail panel from a part definition and, when the player owns a copy, from
 * that owned part. DataBind writes the name, tier, level, cost and stat labels and sets the equip
 * and sell buttons. It also starts a web texture fetch whose callback, OnLoad, assigns the image
 * later. CanBeSold decides whether selling is allowed by checking the player's profile and the
 * default parts list in global game data. Values from the owned part take the place of the
 * definition's values wherever both exist.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text;

using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;

using Quaternion = UnityEngine.Quaternion;
using MonoBehaviour = UnityEngine.MonoBehaviour;
using Vector3 = UnityEngine.Vector3;

public partial class BodyPartDetailPanel : MonoBehaviour
{

    /// <summary>
    /// Binding runs top to bottom. Definition values are written first, and owned-part values
    /// overwrite them further down, so moving the owned-part block earlier would let the definition
    /// values win.
    /// </summary>
    public void DataBind(AvatarPartDefinition partDef, AvatarPart playersPart = null,bool showbuyPartButton = false)
    {

        ID = partDef.Id;


        Name.text = partDef.Name;
        Tier.text = "T" + partDef.Tier;
        // The fetch is asynchronous, so the image appears only when OnLoad runs, after this method
        // has returned.
        WebTextureManager.GetWebTexture(partDef.TileImage, null, OnLoad);

        // This shows the definition's starting level and is replaced below when playersPart is
        // given.
        Level.text = LocDataManager.GetString(LocStrings.LEVEL_X) + partDef.InitialLevel;
        ShopBuyButton.SetText(partDef.CoinCost.ToString(), false);

        ItemTileData partInfo = new ItemTileData(partDef, playersPart);
	    // The equip button is disabled when ItemTileData reports the part as already equipped.
	    this.EquipButton.isEnabled = !partInfo.IsEquipped;
        this.EquipButton.UpdateColor(this.EquipButton.isEnabled, true);

        // When the buy button is shown, the sell button keeps whatever state it had before.
        if (!showbuyPartButton)
        {
            // The null check short-circuits, so CanBeSold never receives a null part and unowned
            // parts can never be sold.
            this.SellButton.isEnabled = playersPart != null && CanBeSold(partDef, playersPart);
            this.SellButton.UpdateColor(this.SellButton.isEnabled, true);
        }

        //- Head: Protection
        //- Chest: Surivivability
        //- Hands: Damage
        //- Arms: Accuracy

        switch (partDef.BodySlot)
        {
            // The switch has no default, so a slot not listed here keeps the StatName text from
            // the previous binding.
            case BodyPartSlots.RightArm:
                this.StatName.text = LocDataManager.GetString (LocStrings.ACCURACY);
                break;
            case BodyPartSlots.Legs:
                this.StatName.text = LocDataManager.GetString(LocStrings.SPEED);
                break;
            case BodyPartSlots.RightHand:
                this.StatName.text = LocDataManager.GetString(LocStrings.DAMAGE);
                break;
            case BodyPartSlots.Chest:
                this.StatName.text = LocDataManager.GetString(LocStrings.SURVIVABILITY);
                break;
            case BodyPartSlots.Head:
                this.StatName.text = LocDataManager.GetString(LocStrings.PROTECTION);
                break;
        }

        if (playersPart != null)
        {
            this.AvatarPartIndex = playersPart.Index;

            Level.text = LocDataManager.GetString(LocStrings.LEVEL_X) + playersPart.Level;
            // This is an exact equality test. A level equal to MaxLevel shows the max-level
            // string, and any other level shows its number.
            if (playersPart.Level == partDef.MaxLevel)
            {
                Level.text = LocDataManager.GetString(LocStrings.MAX_LEVEL);
            }
        }

        // Without an owned part, the definition's maximum stat value is shown.
        float statValue = playersPart == null ? partDef.DefenseStatMax : playersPart.DefenseValue;

        // Ceiling the value to display rounded up numbers
        if (!partDef.BodySlot.Equals(BodyPartSlots.RightHand))
        {
            // Ceiling rounds fractional stats up for display, so 12.2 is shown as "+13".
            StatValue.text = "+" + Mathf.Ceil(statValue).ToString();
        }
        else
        {
            // Right-hand parts show the value through DecimalToString with 1 as its second
            // argument, followed by a localized percent sign, instead of a rounded "+N".
            StatValue.text = ClientStringUtilities.DecimalToString(statValue, 1) + LocDataManager.GetString(LocStrings.PERCENT_SIGN);
        }
    }

    private void OnLoad(WebTexture webTexture)
    {
        this.Texture.mainTexture = webTexture.Image;
    }

    /// <summary>
    /// Returns false only when the part's index is in the profile's PartsByIndex and the part is
    /// either a default part or in an equipped slot. A part whose index is absent from PartsByIndex
    /// falls through and returns true.
    /// </summary>
    private bool CanBeSold(AvatarPartDefinition partDef, AvatarPart part)
    {
        if (ProfileManager.Profile.Avatar.PartsByIndex.ContainsKey(part.Index))
        {
            for (int j = 0; j < GlobalGameData.Data.GameSettings.DefaultProfileAvatarParts.Count; j++)
            {
                // The configured id is trimmed, so whitespace around entries in the settings list
                // still matches.
                if (partDef.Id == GlobalGameData.Data.GameSettings.DefaultProfileAvatarParts[j].Trim())
                {
                    return false;
                }
            }

            // Each of the five equipped slots is compared by index, so an equipped part cannot be
            // sold.
            if (ProfileManager.Profile.Avatar.CurrentArm.Index == part.Index || ProfileManager.Profile.Avatar.CurrentChest.Index == part.Index || ProfileManager.Profile.Avatar.CurrentHand.Index == part.Index || ProfileManager.Profile.Avatar.CurrentHead.Index == part.Index || ProfileManager.Profile.Avatar.CurrentLeg.Index == part.Index)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Sets the prefab path once for the class, before any instance or static member is used.
    /// </summary>
    static BodyPartDetailPanel()
    {
        PrefabPath = "Prefabs/UI/DetailsPanel/BodyPartDetails";
    }

}
