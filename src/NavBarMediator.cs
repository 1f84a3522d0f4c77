/*
 * Drives the main-menu navigation bar: it wires each bar button's click to navigation, keeps
 * exactly one "current" button disabled as the selected tab, and mirrors wallet and account-name
 * data into the view. Clicks either switch tab directly, raise a confirmation popup (gun range,
 * quit), or dispatch NavigationSignal and let OnNavigationRequested pick the matching button.
 * SetCurrent is the single place that swaps the selected button and tells the previous screen to
 * hide. Listeners added in OnRegister are removed one-for-one in OnRemove.
 */
using UnityEngine;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;
using Twitch.Client.Model.MainMenu;
using Twitch.Client.Shared.Model;

public partial class NavBarMediator : strange.extensions.mediation.impl.Mediator
{
	public override void OnRegister()
	{
		Instance = this;
		// Starts at int.MaxValue so the first eligible button always lowers it; after the loop it
		// holds the smallest size found, which the second pass applies to every
		// non-GameModeSelection button so their labels match.
		var fontSize = int.MaxValue;
		foreach(var btn in view.Buttons)
		{
			UIEventListener.Get(btn.gameObject).onClick += onClick;
			if (btn.NavigableType == NavigableType.Home)
				SetCurrent(btn);
			else
			{
				var button = btn.gameObject.GetComponent<UIButton>();
				button.isEnabled = true;
			}

			if(btn.NavigableType != NavigableType.GameModeSelection)
			{
				if(btn.FindBestFontSize() < fontSize)
					fontSize = btn.FontSize;
			}
		}

		foreach(var btn in view.Buttons)
		{
			if(btn.NavigableType != NavigableType.GameModeSelection)
				btn.FontSize = fontSize;
		}

		// The listener is added before the request is dispatched so the reply is caught; the same
		// order is used for the account name below.
		UpdateWalletSignal.AddListener(UpdateWallet);
		RequestUpdateWalletSignal.Dispatch();

		// Shows the Steam name at once; the account-name request that follows can overwrite it
		// with ProfileManager's account name.
		view.NameText.text = SteamManager.Instance.UserData.Username;
		SteamManager.Instance.OnUserUpdatedEvent.AddListener(OnUserUpdated);
		UpdateAccountNameSignal.AddListener(UpdateAccountName);
		RequestUpdateAccountNameSignal.Dispatch();
		NavigationSignal.AddListener(OnNavigationRequested);
		ProfileUpdatedSignal.AddListener(OnProfileUpdated);
	}

	void OnUserUpdated(SteamManager.SteamFriendUserInfo u)
	{
		view.NameText.text = u.Username;
	}

	void UpdateAccountName()
	{
		view.NameText.text = ProfileManager.Profile.AccountName;
	}

	void OnProfileUpdated(bool isFullProfile)
	{
		UpdateWallet();
	}

	void UpdateWallet()
	{
		// With no profile loaded yet the labels keep whatever text they had.
		if(ProfileManager.Profile != null)
		{
			view.OXPValue.text = ProfileManager.Profile.Currency.OXP.ToString();
			view.GXPValue.text = ProfileManager.Profile.Currency.GXP.ToString();
			view.CoinValue.text = ProfileManager.Profile.Currency.Coins.ToString();
			int credits = ProfileManager.Profile.Currency.Credits;
			view.GoldValue.text = credits.ToString();
			// Low-credit warning: 4 credits turns the label red, 5 or more turns it white.
			if(credits < 5)
			{
				view.GoldValue.GetComponent<Renderer>().material.color = Color.red;
			}
			else
			{
				view.GoldValue.GetComponent<Renderer>().material.color = Color.white;
			}
		}
	}

	public override void OnRemove()
	{
		Instance = null;

		foreach(var btn in view.Buttons)
		{
			// Buttons whose objects were already destroyed compare equal to null in Unity and are
			// skipped.
			if(btn != null)
				UIEventListener.Get(btn.gameObject).onClick -= onClick;
		}

		NavigationSignal.RemoveListener(OnNavigationRequested);
		UpdateWalletSignal.RemoveListener(UpdateWallet);
		ProfileUpdatedSignal.RemoveListener(OnProfileUpdated);
		UpdateAccountNameSignal.RemoveListener(UpdateAccountName);
		SteamManager.Instance.OnUserUpdatedEvent.RemoveListener(OnUserUpdated);
	}

	void onClick(GameObject obj)
	{
		var btn = obj.GetComponent<NavBarButton>();
		if(btn)
		{
			switch(btn.NavigableType)
			{
				// Settings and Profile do not call SetCurrent here; the dispatch reaches
				// OnNavigationRequested, which finds the button and selects it.
				case NavigableType.Settings:
					NavigationSignal.Dispatch(NavigableType.Settings, true);
					break;
				case NavigableType.GunRange:
					var data = new SimpleDialogData()
					{
						TitleText = LocDataManager.GetString(LocStrings.GunRangePopupTitle),
						BodyText = LocDataManager.GetString(LocStrings.GunRangePopupBody),
						OkButtonText = LocDataManager.GetString(LocStrings.Accept),
						CancelButtonText = LocDataManager.GetString(LocStrings.Decline),
						Callback = OnConfirmGunRangeNavigation
					};
					PopupSignal.Dispatch(data, true);
					break;
				case NavigableType.Profile:
					NavigationSignal.Dispatch(NavigableType.Profile, true);
					break;
				case NavigableType.Quit:
					var data2 = new SimpleDialogData()
					{
						TitleText = LocDataManager.GetString(LocStrings.AreYouSure),
						BodyText = LocDataManager.GetString(LocStrings.QuitConfirmBody),
						OkButtonText = LocDataManager.GetString(LocStrings.Accept),
						CancelButtonText = LocDataManager.GetString(LocStrings.Decline),
						Callback = OnConfirmQuit
					};
					PopupSignal.Dispatch(data2, true);
					break;
				default:
					// Selecting first makes current equal the requested type, so the
					// OnNavigationRequested triggered by the next dispatch returns early instead
					// of selecting twice.
					SetCurrent(btn);
					NavigationSignal.Dispatch(btn.NavigableType, true);
					break;
			}
		}
	}
	
	void OnConfirmGunRangeNavigation(SimpleDialogDismissedType type)
	{
		if(type == SimpleDialogDismissedType.OK)
		{
			// The Control key is read when the dialog is confirmed, so holding left Control at
			// that moment starts the tutorial instead of the gun range.
			if (Input.GetKey(KeyCode.LeftControl))
                GoToGameStateSignal.Dispatch(new GameStateTutorialData());
            else
                GoToGameStateSignal.Dispatch(new GameStateGunRangeData(null));
							
		}
	}
	void OnConfirmAIMatchNavigation()
	{
	}
	
	void OnConfirmQuit(SimpleDialogDismissedType type)
	{
		if(type == SimpleDialogDismissedType.OK)
		{
			Application.Quit();
		}
	}

	void OnNavigationRequested(NavigableType navType, bool show)
	{
		// Hide requests, including the ones SetCurrent itself dispatches, and requests for the tab
		// already shown change nothing.
		if(current == navType) return;
		if(!show) return;

		// This is bad, but it's also a hack that we're leaving for now.
		foreach(var btn in view.GetComponentsInChildren<NavBarButton>())
		{
			if(btn.NavigableType == navType)
			{
				SetCurrent(btn);
				return;
			}
		}
	}

	Weapon GetBrokenWeapon()
	{
		Weapons weapons = ProfileManager.Profile.Weapons;
		WeaponLoadout loadout = weapons.Loadout;
		Weapon weapon = weapons.ByID[loadout.PrimaryWeaponID];
		if(weapon.Durability == 0)
			return weapon;
		weapon = weapons.ByID[loadout.SecondaryWeaponID];
		if(weapon.Durability == 0)
			return weapon;
		weapon = weapons.ByID[loadout.MeleeWeaponID];
		if(weapon.Durability == 0)
			return weapon;
		weapon = weapons.ByID[loadout.GrenadeWeaponID];
		if(weapon.Durability == 0)
			return weapon;
		return null;
	}

	int GetEmptyInventorySlotCount()
	{
		int emptySlotCount = ProfileManager.Profile.Avatar.MaxParts - ProfileManager.Profile.Avatar.PartsByIndex.Count;
		return emptySlotCount;
	}

	void SetCurrent(NavBarButton btn)
	{
		// Closes the weapon tree detail level before any tab change.
		NavigationSignal.Dispatch(NavigableType.WeaponTreeDetailLevel, false);

		NavBarButton previouslyCurrent = GetButton(current);
		// The previous button is re-enabled and its screen told to hide; on the next line current
		// moves to the new type, and the new button is disabled so it cannot be clicked again
		// while selected.
		if(previouslyCurrent != null)
		{
			var prevButton = previouslyCurrent.gameObject.GetComponent<UIButton>();
			prevButton.isEnabled = true;
			NavigationSignal.Dispatch(current, false);
		}

		current = btn.NavigableType;
		
		var button = btn.gameObject.GetComponent<UIButton>();
    	button.isEnabled = false;
	}

	NavBarButton GetButton(NavigableType type)
	{
		// Returns the first button with that type, or null when none matches.
		foreach(var btn in view.Buttons)
		{
			if(btn.NavigableType == type)
			{
				return btn;
			}
		}
		return null;
	}
}
