/*
 * Connects the crafting view to the shared Model and to the app signals. On register it
 * initializes the view, subscribes to the view's and app's signals, and picks charm sprites and
 * label text from a game setting. A craft click checks both slots, prices the craft and fuses only
 * if CostUtilities.CanBuy approves; otherwise it shows a popup. The view's finished fuse becomes
 * CraftBodyPartsSignal, and a craft response updates Model and redraws the view.
 */
using UnityEngine;
using Twitch;

public partial class CraftingMachineMediator : strange.extensions.mediation.impl.Mediator
{
	public override void OnRegister()
	{
		base.OnRegister();
		view.InitializeDefaults(Model);
		view.SetBodyPartType(Twitch.GameItemTagCodes.Head);

		view.AttemptCraftSignal.AddListener(OnCraftAttempt);
		view.CraftButtonClickedSignal.AddListener(OnCraftButtonClicked);
		OnSuccessfulCraftSignal.AddListener(OnCraftSuccess);
		CraftingForceFuseSignal.AddListener(view.Fuse);

		// One setting chooses between the two-charm sprites and the protection sprites, and the
		// first charm label follows the same choice.
		bool useTwoLuckyCharms = GlobalGameData.Data.GameSettings.Crafting.UseTwoLuckyCharms;
		NGUITools.SetEnabled(view.CharmActiveSprite, useTwoLuckyCharms);
		NGUITools.SetEnabled(view.CharmInactiveSprite, useTwoLuckyCharms);
		NGUITools.SetEnabled(view.ProtectionActiveSprite, !useTwoLuckyCharms);
		NGUITools.SetEnabled(view.ProtectionInactiveSprite, !useTwoLuckyCharms);
		if (useTwoLuckyCharms) {
			view.LuckyCharmOneText.text = LocDataManager.GetString (LocStrings.LuckyCharm);
		} else {
			view.LuckyCharmOneText.text = LocDataManager.GetString (LocStrings.ProtectionCharm);
		}
	}

	public override void OnRemove()
	{
		view.AttemptCraftSignal.RemoveListener(OnCraftAttempt);
		view.CraftButtonClickedSignal.RemoveListener(OnCraftButtonClicked);

		OnSuccessfulCraftSignal.RemoveListener(OnCraftSuccess);
		CraftingForceFuseSignal.RemoveListener(view.Fuse);
		base.OnRemove();
	}

	void OnCraftButtonClicked()
	{
		if (Model.BasePart != null && Model.SacrificePart != null) {
			// Priced with the same calculator calls the view uses for its labels, so the checked
			// cost matches what is displayed.
			int coinCost = CraftingCalculator.CalculateCraftingCoinCost (Model.BasePart.Definition, Model.SacrificePart.Definition);
			int creditCost = 0;
			if (Model.HasLuckyCharmOne) {
				creditCost += CraftingCalculator.CalculateLuckyCharmCreditCost (Model.BasePart.Definition);
			}
			if (Model.HasLuckyCharmTwo) {
				creditCost += CraftingCalculator.CalculateLuckyCharmCreditCost (Model.BasePart.Definition);
			}
		
			
			// Fuses only when canBuy is true. A false result does nothing here.
			CostUtilities.CanBuy(coinCost, creditCost, 0, (bool canBuy) => {
				if (canBuy) {
					view.Fuse();
				}
			}, null);
		}
		else 
		{
			SimpleDialogData data = new SimpleDialogData();
			data.OkButtonText = LocDataManager.GetString (LocStrings.OK);
			data.TitleText = LocDataManager.GetString (LocStrings.NotEnoughItemForMergeTitle);
			data.BodyText = LocDataManager.GetString (LocStrings.NotEnoughItemForMergeMessage);
			PopupSignal.Dispatch(data, true);
		}
	}

	void OnCraftAttempt(int baseItemIndex, int sacrificeItemIndex, bool useLuckyCharmOne, bool useLuckyCharmTwo)
	{
		// Packs the four values into a Tuple4 in the same order they arrived.
		CraftBodyPartsSignal.Dispatch (new Twitch.Tuple4<int, int, bool, bool> (baseItemIndex, sacrificeItemIndex, useLuckyCharmOne, useLuckyCharmTwo));
	}

	void OnCraftSuccess(Twitch.DataContracts.HomeServer.CraftAvatarResponse response)
	{
		Debug.LogWarning ("Crafting restult: " + response.Result);
		// The three success results replace the base slot with the resulting part, looked up by
		// index in the profile. Failure clears the base slot and both charms. Any other result
		// leaves Model unchanged. The sacrifice part is never touched here, and the view is
		// redrawn in every case.
		switch (response.Result) {

		case CraftAvatarResult.Success:
		case CraftAvatarResult.SucceedCritical:
		case CraftAvatarResult.SucceedProtected:
			
			Model.BasePart = ProfileManager.Profile.Avatar.PartsByIndex [response.ResultItemIndex];
			break;

		case CraftAvatarResult.Failure:
			Model.BasePart = null;
			Model.HasLuckyCharmTwo = false;
			Model.HasLuckyCharmOne = false;
			break;
		}
		view.DataBind(Model);
	}
}
