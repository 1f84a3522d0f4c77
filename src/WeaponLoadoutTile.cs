/*
 * Fills a loadout tile for a weapon. DataBind reactivates the tile, then sets the premium bar from
 * a tag, a localized category label, the name and the image. It marks owned, unviewed weapons as
 * new. The Enable, Disable and ResetState overrides keep CategoryValue's enabled state in step
 * with the base visuals. OnLoad resizes the texture once the image arrives.
 */
using Twitch;
using Twitch.DataContracts.Profile;
using System;
using Twitch.DataContracts;
using UnityEngine;

    public partial class WeaponLoadoutTile : LoadoutTile
    {
        public static string PrefabPath = "Prefabs/UI/Loadout/WeaponLoadoutTile";

        private static float DURABILITY_THRESHOLD_YELLOW = 0.5f;
        private static float DURABILITY_THRESHOLD_RED = 0.25f;
        private static float DURABILITY_BAR_MAX_WIDTH = 78f;
        /// <summary>
        /// Size the texture transform is set to when an image finishes loading: 164 by 82.
        /// </summary>
        public static Vector3 LOADED_SCALE = new Vector3(164f, 82f, 0f);

        public WeaponLoadoutTile()
        {
            green = new Color(0f, 0.55f, 0f);
            isBreakable = true;
        }

	protected override void OnLoad()
	{
		// Scaling before base.OnLoad re-shows the texture, so it appears at its loaded size.
		Texture.GetComponent<Transform>().localScale = LOADED_SCALE;
		base.OnLoad();
	}

        public void SetDurability(float durabilityPx)
        {
            
        }

        public override void ResetState()
        {
            base.ResetState();
            NGUITools.SetEnabled(CategoryValue, true);
        }

        public override void Disable(string reason = "")
        {
            base.Disable(reason);
            // Runs after the base call, so the category label is disabled even when the tile was
            // already disabled and only its reason changed.
            NGUITools.SetEnabled(CategoryValue, false);
        }

        public override void Enable()
        {
            base.Enable();
            NGUITools.SetEnabled(CategoryValue, true);
        }
        
	public override void SetEquippedState()
	{
		base.SetEquippedState();
	}

	// HACK!!!:::: Our ui fonts are not being drawn in the correct order.
	// The correct action would be to have all the necessary renders draw in their correct order so transparency 
	// is done correctly. Disabling the clipping of the text materials for 
	// these texts seems to solve that problem.
	public override void DontClip()
	{
		CategoryValue.GetComponent<Renderer>().material.SetFloat("_UpperClipY", 1);
		CategoryValue.GetComponent<Renderer>().material.SetFloat("_LowerClipY", 0);
		ItemName.GetComponent<Renderer>().material.SetFloat("_UpperClipY", 1);
		ItemName.GetComponent<Renderer>().material.SetFloat("_LowerClipY", 0);
	}

        public override void DataBind(MarketplaceItemDefinition itemDef, object playerPart = null)
        {
            WeaponDefinition weaponDef = itemDef as WeaponDefinition;
            if (weaponDef != null)
            {
                ID = itemDef.Id;
                // Activate calls the overridden Enable and ResetState, so CategoryValue is enabled
                // and the new marker cleared before the new data sets them.
                this.Activate();

                // A direct cast, so a playerPart that is neither a Weapon nor null throws
                // InvalidCastException.
                Weapon weapon = (Weapon)playerPart;
	        // A weapon counts as premium when its tags include UsableInVenues.
	        bool isPremium = itemDef.Tags.Contains(GameItemTagCodes.UsableInVenues);
			if (PremiumBar != null)
				NGUITools.SetEnabled(PremiumBar, isPremium);

		// Enum.Parse throws ArgumentException unless LocStrings has a member named "Weapon_" plus
		// the category name, e.g. category X needs Weapon_X.
		CategoryValue.text = LocDataManager.GetString( (LocStrings)Enum.Parse(typeof(LocStrings), "Weapon_" + weaponDef.Category.ToString()) );
                ItemName.text = weaponDef.Name;
		ItemName.ShrinkFontToFit(180f, 16, -1);
                LoadImage(weaponDef.TileImage);

                // Unowned weapons never get a new marker or a listener.
                if (IsOwned())
                {
                    if (!NewItemNotificationManager.Instance.Weapons.HasBeenViewed(ID))
                    {
                        if (!hasBeenViewedCallbackRegistered)
                        {
                            NewItemNotificationManager.Instance.Weapons.OnUpdatedLocalViewed.AddListener(OnUpdatedLocalViewed);
                            hasBeenViewedCallbackRegistered = true;
                        }

                        SetNewState(true);
                    }
                }
            }

            // Called even for non-weapon definitions, setting ID and tileData.
            base.DataBind(itemDef);
        }

		public override void AssignHandlers(ILoadoutTileHandler handler, ItemTileData tileData)
		{
			handler.AssignWeaponHandlers(this, tileData);
		}

		public override void HackyCrap()
		{
			base.Activate();
		}

		public override void Selected()
		{
			// Selecting an unowned weapon does nothing, so it is never marked viewed.
			if (!IsOwned()) { return; }

			base.Selected();

			NewItemNotificationManager.Instance.Weapons.AddHasBeenViewed(ID);
		}

		void OnUpdatedLocalViewed(string id)
        {
            if (id == ID)
            {
                HasBeenViewed();
            }
        }

        void HasBeenViewed()
        {
            // Resetting the flag lets a later DataBind register the listener again.
            if (hasBeenViewedCallbackRegistered)
            {
                NewItemNotificationManager.Instance.Weapons.OnUpdatedLocalViewed.RemoveListener(OnUpdatedLocalViewed);
                hasBeenViewedCallbackRegistered = false;
            }

            SetNewState(false);
        }

		public override bool IsOwned()
		{
            // A weapon counts as owned when the profile's weapon map contains this tile's ID.
            var result = ProfileManager.Profile.Weapons.ByID;
            return result.ContainsKey(ID);
        }
    }
