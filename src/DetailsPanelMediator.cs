/*
 * Drives a details popup that shows one of four item panels (weapon, body part, pwn, crate) for a
 * marketplace item and turns its buttons into signals. OnRegister builds the panels, wires every
 * button and subscribes to the show, refresh, hide, pwn-index and part-sold signals. ShowDetails
 * binds the matching panel and records the item's Id in ID, which the buy, sell and manage
 * handlers read later. OnRemove must mirror OnRegister's subscriptions, and it then re-previews
 * the profile's equipped avatar parts.
 */
using Twitch;
using Twitch.DataContracts.Profile;
using UnityEngine;
using strange.extensions.mediation.impl;
using Avatar = Twitch.DataContracts.Profile.Avatar;

public partial class DetailsPanelMediator : Mediator {
	/// <summary>
	/// Shows only the panel whose type matches the item and disables the other three. An item of
	/// none of the four types leaves every panel disabled, yet ID is still overwritten.
	/// </summary>
	public void ShowDetails(MarketplaceItemDefinition item, object profileObject) {
		NGUITools.SetEnabled (this.view.WeaponDetails.gameObject, item is WeaponDefinition);
		NGUITools.SetEnabled (this.view.PwnDetails.gameObject, item is PwnDefinition);
		NGUITools.SetEnabled (this.view.BodyPartDetails.gameObject, item is AvatarPartDefinition);
		NGUITools.SetEnabled (this.view.CrateDetails.gameObject, item is CrateDefinition);

		// Only one set of buttons is hidden here, and the crate panel is not touched. For example,
		// with ShowShopButtons true the weapon, body part and pwn loadout buttons are deactivated.
		if (this.view.ShowShopButtons) {
			NGUITools.SetActive(this.view.WeaponDetails.LoadoutButtons, false);
			NGUITools.SetActive(this.view.BodyPartDetails.LoadoutButtons, false);
			NGUITools.SetActive(this.view.PwnDetails.LoadoutButtons, false);
		} else {
			NGUITools.SetActive(this.view.WeaponDetails.ShopButtons, false);
			NGUITools.SetActive(this.view.BodyPartDetails.ShopButtons, false);
			NGUITools.SetActive(this.view.PwnDetails.ShopButtons, false);
		}
		
		if (item is WeaponDefinition) {
			// profileObject must match the item type: a Weapon for weapons and an AvatarPart for
			// body parts. A mismatched object makes the cast throw.
			var weapon = (Weapon)profileObject;
			this.view.WeaponDetails.DataBind((WeaponDefinition) item, weapon);

			// In reduced mode the manage button stays visible but cannot be clicked.
			if (this.view.ReducedFunctionality) {
				this.view.WeaponDetails.ManageButton.isEnabled = false;
			}
        }
        else if (item is AvatarPartDefinition)
        {
            var part = (AvatarPart) profileObject;
			this.view.BodyPartDetails.DataBind ((AvatarPartDefinition) item, part, view.ShowShopButtons );
        }
        else if (item is PwnDefinition)
        {
            this.view.PwnDetails.DataBind((PwnDefinition)item);
        }
		else if (item is CrateDefinition){
			this.view.CrateDetails.DataBind((CrateDefinition)item);
		}
		// Stores the item's Id, which the buy, sell and manage handlers dispatch.
		ID = item.Id;

	}

	/// <summary>
	/// Rebuilds only the weapon panel, and only while it is active and ID still names a known
	/// weapon. Other item types are left as they are.
	/// </summary>
	public void RefreshDetails() {

		WeaponDefinition weaponDef;
		
		if (this.view.WeaponDetails.gameObject.activeSelf) {
			if (GlobalGameData.Data.WeaponsByID.TryGetValue(ID, out weaponDef)) {
				// re-request profile object since it updated when weapon tree item was purchased
				var weaponProfileObject = ProfileManager.Profile.Weapons.ByID[weaponDef.Id];
				ShowDetails(weaponDef, weaponProfileObject);
			}
		}
	}

	/// <summary>
	/// Disables all four panels without dispatching ItemDetailsDismissedSignal, unlike the X
	/// buttons.
	/// </summary>
	public void HideDetails() {

		NGUITools.SetEnabled(this.view.PwnDetails.gameObject, false);
		NGUITools.SetEnabled(this.view.WeaponDetails.gameObject, false);
		NGUITools.SetEnabled(this.view.BodyPartDetails.gameObject, false);
		NGUITools.SetEnabled(this.view.CrateDetails.gameObject, false);
	}

	public override void OnRegister()
	{
		// Each panel is instantiated under this transform and given the same anchor offset from
		// the view.
		this.view.WeaponDetails = GameObjectUtilities.CreatePrefab<WeaponDetailPanel>(WeaponDetailPanel.PrefabPath, this.transform);
		this.view.BodyPartDetails = GameObjectUtilities.CreatePrefab<BodyPartDetailPanel>(BodyPartDetailPanel.PrefabPath, this.transform);
		this.view.PwnDetails = GameObjectUtilities.CreatePrefab<PwnDetailPanel>(PwnDetailPanel.PrefabPath, this.transform);
		this.view.CrateDetails = GameObjectUtilities.CreatePrefab<CrateDetailsPanel> (CrateDetailsPanel.PrefabPath, this.transform);
		this.view.WeaponDetails.GetComponent<UIAnchor>().relativeOffset = this.view.AnchorRelativeOffset;
		this.view.BodyPartDetails.GetComponent<UIAnchor>().relativeOffset = this.view.AnchorRelativeOffset;
		this.view.PwnDetails.GetComponent<UIAnchor>().relativeOffset = this.view.AnchorRelativeOffset;
		this.view.CrateDetails.GetComponent<UIAnchor> ().relativeOffset = this.view.AnchorRelativeOffset;

		// Each X button closes only its own panel and reports the dismissal. The lookup depends on
		// a child named "X Button" existing in every prefab.
		UIEventListener.Get(this.view.BodyPartDetails.transform.Find("X Button").gameObject).onClick += go =>
			{
				NGUITools.SetEnabled(this.view.BodyPartDetails.gameObject, false);
				ItemDetailsDismissedSignal.Dispatch();
			};

		UIEventListener.Get( this.view.WeaponDetails.transform.Find("X Button").gameObject).onClick += go =>
			{
				NGUITools.SetEnabled(this.view.WeaponDetails.gameObject, false);
				ItemDetailsDismissedSignal.Dispatch();
			};

		UIEventListener.Get( this.view.PwnDetails.transform.Find("X Button").gameObject).onClick += go =>
			{
				NGUITools.SetEnabled(this.view.PwnDetails.gameObject, false);
				ItemDetailsDismissedSignal.Dispatch();
			};

		UIEventListener.Get( this.view.CrateDetails.transform.Find("X Button").gameObject).onClick += go =>
			{
				NGUITools.SetEnabled(this.view.CrateDetails.gameObject, false);
				ItemDetailsDismissedSignal.Dispatch();
			};

		// All panels start hidden until ShowDetails is called.
		NGUITools.SetEnabled(this.view.WeaponDetails.gameObject, false);
		NGUITools.SetEnabled(this.view.BodyPartDetails.gameObject, false);
		NGUITools.SetEnabled(this.view.PwnDetails.gameObject, false);
		NGUITools.SetEnabled(this.view.CrateDetails.gameObject, false);

		// Equip
		UIEventListener.Get(this.view.WeaponDetails.EquipButton.gameObject).onClick += obj => 
		{
			// The id comes from the panel two levels above the button, not from the mediator's ID.
			// Changing the prefab hierarchy would break this lookup.
			string id = obj.transform.parent.parent.GetComponent<WeaponDetailPanel>().ID;
			
			//preview weapon
			AvatarPreviewEquipWeaponSignal.Dispatch(id, false);
			//equip weapon
			EquipWeaponSignal.Dispatch(id);
			//Hide details
			HideItemDetailsSignal.Dispatch();
		};
		
		// Body parts are equipped into the slot the panel reports through AvatarPartIndex.
		UIEventListener.Get(this.view.BodyPartDetails.EquipButton.gameObject).onClick += obj => 
		{
			BodyPartDetailPanel bodyPartDetailPanel = obj.transform.parent.parent.GetComponent<BodyPartDetailPanel>();
			string id = bodyPartDetailPanel.ID;
			//preview avatar part
			AvatarPreviewEquipPartSignal.Dispatch(id, false);
			//equip avatar part
			EquipAvatarPartSignal.Dispatch(id, bodyPartDetailPanel.AvatarPartIndex);
			//Hide details
			HideItemDetailsSignal.Dispatch();
		};

		UIEventListener.Get(this.view.PwnDetails.EquipButton.gameObject).onClick += obj => 
		{
			string id = obj.transform.parent.parent.GetComponent<PwnDetailPanel>().ID;
			
			// pwnIndex is the slot last reported through PwnIndexChangedSignal via UpdatePwnIndex.
			EquipPwnSignal.Dispatch(id, pwnIndex);
			//Hide details
			HideItemDetailsSignal.Dispatch();
		};

		// Manage

		if ( this.WeaponTreeModel.AllowManage ) {
			// The handler is attached only when managing is allowed at registration time, and
			// OnManageClicked checks the flag again on each click.
			UIEventListener.Get(view.WeaponDetails.ManageButton.gameObject).onClick += OnManageClicked;
		}
		view.WeaponDetails.ManageButton.enabled = false; //disable built - in NGUI button

		// Preview Pwn
		UIEventListener.Get(this.view.PwnDetails.PreviewButton.gameObject).onClick += obj => 
		{
			// Previewing a pwn plays it on the avatar and hides the weapon, then closes the
			// details.
			string id = obj.transform.parent.parent.GetComponent<PwnDetailPanel>().ID;
			
			AvatarPreviewPlayPwnSignal.Dispatch(id);
			AvatarPreviewDisplayWeaponSignal.Dispatch(false);
			//Hide details
			HideItemDetailsSignal.Dispatch();
		};

		//Preview Weapon
		UIEventListener.Get(this.view.WeaponDetails.ShopPreviewButton.gameObject).onClick += obj => 
		{
			// Here the weapon preview is dispatched with true, while the equip handler passes
			// false.
			string id = obj.transform.parent.parent.GetComponent<WeaponDetailPanel>().ID;
			
			AvatarPreviewEquipWeaponSignal.Dispatch(id, true);
			AvatarPreviewDisplayWeaponSignal.Dispatch(true);
			//Hide details
			HideItemDetailsSignal.Dispatch();
		};
		//Preview Avatar Part
		UIEventListener.Get(this.view.BodyPartDetails.ShopPreviewButton.gameObject).onClick += obj => 
		{
			string id = obj.transform.parent.parent.GetComponent<BodyPartDetailPanel>().ID;
			AvatarPreviewEquipPartSignal.Dispatch(id, false);
			AvatarPreviewDisplayWeaponSignal.Dispatch(false);
			//Hide details
			HideItemDetailsSignal.Dispatch();
		};
		//Preview Pwn
		UIEventListener.Get(this.view.PwnDetails.ShopPreviewButton.gameObject).onClick += obj => 
		{
			string id = obj.transform.parent.parent.GetComponent<PwnDetailPanel>().ID;
			
			AvatarPreviewPlayPwnSignal.Dispatch(id);
			AvatarPreviewDisplayWeaponSignal.Dispatch(false);
			//Hide details
			HideItemDetailsSignal.Dispatch();
		};


		// Buy
		UIEventListener.Get(this.view.WeaponDetails.ShopBuyWithCoinsButton.gameObject).onClick += onBuyWeaponClicked;
		UIEventListener.Get(this.view.PwnDetails.ShopBuyButton.gameObject).onClick           += onBuyPwnClicked;
		UIEventListener.Get(this.view.BodyPartDetails.ShopBuyButton.gameObject).onClick      += onBuyAvatarPartClicked;
		// Buying a crate with gold or with coins goes to the same handler, which dispatches only
		// ID.
		UIEventListener.Get (this.view.CrateDetails.ShopBuyWithGoldButton.gameObject).onClick += onBuyCrateClicked;
		UIEventListener.Get (this.view.CrateDetails.ShopBuyWithCoinsButton.gameObject).onClick += onBuyCrateClicked;

		UIEventListener.Get(this.view.BodyPartDetails.SellButton.gameObject).onClick           += OnSellAvatarPartClicked;
		// These subscriptions must match the RemoveListener calls in OnRemove, or handlers would
		// stay attached to a removed mediator.
		ShowItemDetailsSignal.AddListener(this.ShowDetails);
		RefreshItemDetailsSignal.AddListener(RefreshDetails);
		HideItemDetailsSignal.AddListener(HideDetails);

		PwnIndexChangedSignal.AddListener(UpdatePwnIndex);
		AvatarPartSoldSignal.AddListener( HideDetails );
	}

	public override void OnRemove()
	{
		ShowItemDetailsSignal.RemoveListener(this.ShowDetails);
		RefreshItemDetailsSignal.RemoveListener(RefreshDetails);
		HideItemDetailsSignal.RemoveListener(HideDetails);
		PwnIndexChangedSignal.RemoveListener(UpdatePwnIndex);
		AvatarPartSoldSignal.RemoveListener(HideDetails);

		// Re-previews each of the five currently equipped parts so the avatar preview drops any
		// part that was only being previewed.
		AvatarPreviewEquipPartSignal.Dispatch(ProfileManager.Profile.Avatar.CurrentArm.Id, false);
		AvatarPreviewEquipPartSignal.Dispatch(ProfileManager.Profile.Avatar.CurrentChest.Id, false);
		AvatarPreviewEquipPartSignal.Dispatch(ProfileManager.Profile.Avatar.CurrentHand.Id, false);
		AvatarPreviewEquipPartSignal.Dispatch(ProfileManager.Profile.Avatar.CurrentHead.Id, false);
		AvatarPreviewEquipPartSignal.Dispatch(ProfileManager.Profile.Avatar.CurrentLeg.Id, false);
	}
	/// <summary>
	/// Keeps the mediator's copy and the view's selected slot in step for the pwn equip handler.
	/// </summary>
	void UpdatePwnIndex(int newIndex)
	{
		pwnIndex = newIndex;
		this.view.selectedPwnSlotIndex = pwnIndex;
	}
	void onBuyWeaponClicked( GameObject obj )
	{
		BuyWeaponSignal.Dispatch(ID);
	}
	void onBuyCrateClicked( GameObject obj)
	{
		BuyCrateSignal.Dispatch (ID);
	}
	void onBuyPwnClicked( GameObject obj )
	{
		BuyPwnSignal.Dispatch(ID);
	}

	void onBuyAvatarPartClicked( GameObject obj )
	{
		BuyAvatarPartSignal.Dispatch(ID);
		// After the buy is dispatched, the bought part is also shown on the preview avatar.
		AvatarPreviewEquipPartSignal.Dispatch(ID, false);
	}

	/// <summary>
	/// Logs a warning and dispatches a repair for the item last shown.
	/// </summary>
	void RepairWeapon( GameObject obj )
	{
		UnityEngine.Debug.LogWarning("Repairing weapon handler");
		RepairWeaponSignal.Dispatch(ID);
	}

	void OnSellAvatarPartClicked( GameObject obj )
	{
		SellAvatarPartSignal.Dispatch(ID);
	}

	/// <summary>
	/// Points the weapon tree model at the current item before navigating to its detail level.
	/// </summary>
	void OnManageClicked( GameObject go ) {
		if (WeaponTreeModel.AllowManage) {
			WeaponTreeModel.ID = ID;
			NavigationSignal.Dispatch(NavigableType.WeaponTreeDetailLevel, true);
		}
	}
	
}
