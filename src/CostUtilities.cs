/*
 * Checks whether the player can afford an item priced in coins, credits and GXP, and drives the
 * dialogs that cover a shortfall or confirm a purchase. The confirmation overloads call CanBuy
 * first and show a confirm dialog only when it reports true. CanBuy tests coins, then GXP, then
 * credits, stops at the first currency that falls short, and dispatches a conversion, purchase or
 * error popup through the injected PopupSignal. The caller's callback runs either at once or from
 * the callback of the dialog that was dispatched. FindCheapestCrate picks the crate that the
 * coin-conversion dialog is offered for.
 */
using System;
using System.Linq;
using System.Text;
using Twitch;

public class CostUtilities
{
	[Inject]
	public PopupSignal PopupSignal { get; set; }

	public void ConfirmPurchaseAndCanBuy(MarketplaceItemDefinition item, Action<bool> callback, bool isBooster = false)
	{
		// Booster items change only the body text of the confirmation. The item itself is passed
		// on so the coin-conversion and buy-gold dialogs receive it.
		ConfirmPurchaseAndCanBuy(item.Name, item.CoinCost,
		                         item.CreditCost,
		                         item.GXPCost,
		                         callback, isBooster ? LocStrings.MARKETPLACE_PURCHASE_BODY_BOOSTER : LocStrings.MARKETPLACE_PURCHASE_BODY, item);
	}

	public void ConfirmPurchaseAndCanBuy(string name, int coinCost, int creditCost, int gxpCost, Action<bool> callback, LocStrings messageBody, MarketplaceItemDefinition item = null)
	{
		// The confirm dialog appears only after affordability is settled, which may first need a
		// conversion or purchase dialog. A failed or declined check reports false without ever
		// asking for confirmation.
		CanBuy(coinCost, creditCost, gxpCost, canBuy => {
			if (canBuy == true)
			{
		        SimpleDialogData data = new SimpleDialogData();
		        data.TitleText = LocDataManager.GetString(LocStrings.MARKETPLACE_PURCHASE_TITLE);
		        data.BodyText = LocDataManager.FormatString(messageBody, name);
		        data.OkButtonText = LocDataManager.GetString(LocStrings.CONFIRM);
		        data.CancelButtonText = LocDataManager.GetString(LocStrings.Cancel);
				// Only an OK dismissal counts as consent; any other dismissal type passes false.
				data.Callback = type => { callback(type == SimpleDialogDismissedType.OK); };
		        
		        PopupSignal.Dispatch(data, true);
			}
			else
			{
				callback(false);
			}
		}, item);
	}

	public void CanBuy(MarketplaceItemDefinition item, Action<bool> callback)
	{
		CanBuy(item.CoinCost, item.CreditCost, item.GXPCost, callback, item);
	}

	public void CanBuy(int coinCost, int creditCost, int gxpCost, Action<bool> callback, MarketplaceItemDefinition item = null)
	{
		// The order is fixed as coins, then GXP, then credits, so an item short in several
		// currencies raises only the dialog for the first one.
		if(coinCost > ProfileManager.Profile.Currency.Coins)
		{
			int coinDeficit = coinCost - ProfileManager.Profile.Currency.Coins;
			// Conversion is offered only if some crate covers the deficit. For example, a cost of
			// 500 with 300 coins gives a deficit of 200, so the crate must hold at least 200
			// coins.
			var crate = FindCheapestCrate(coinDeficit);
			if (crate == null)
			{
				SimpleDialogData data = new SimpleDialogData();
		        data.TitleText = LocDataManager.GetString(LocStrings.TIP_DLG_ERROR_NOT_ENOUGH_COIN_DLG_TITLE);
		        data.BodyText = LocDataManager.GetString(LocStrings.TIP_DLG_ERROR_NOT_ENOUGH_COIN_DLG_MSG);
		        data.OkButtonText = LocDataManager.GetString(LocStrings.OK);

				PopupSignal.Dispatch(data, true);
				callback(false);
			}
			else
			{
				GoldConversionDialogData data = new GoldConversionDialogData(coinCost, (type) => {
					callback(type == ConversionDialogDismissedType.Converted);
				},item);
				PopupSignal.Dispatch(data, true);
			}
		}
		else if (gxpCost > ProfileManager.Profile.Currency.GXP)
        {
			// OXP can make up a GXP shortfall. With GXP 100 and OXP 50, a cost of 140 offers
			// conversion, while a cost of 160 shows the error dialog.
			if (gxpCost <= ProfileManager.Profile.Currency.GXP + ProfileManager.Profile.Currency.OXP)
			{

				XpConversionDialogData data = new XpConversionDialogData(type =>
				{
					callback(type == ConversionDialogDismissedType.Converted);
				});
				PopupSignal.Dispatch(data, true);
			}
			else
			{
				SimpleDialogData data = new SimpleDialogData();
				data.TitleText = LocDataManager.GetString(LocStrings.TIP_DLG_ERROR_NOT_ENOUGH_XP_DLG_TITLE);
				data.BodyText = LocDataManager.GetString(LocStrings.TIP_DLG_ERROR_NOT_ENOUGH_XP_DLG_MSG);
				data.OkButtonText = LocDataManager.GetString(LocStrings.OK);
				PopupSignal.Dispatch(data, true);

				callback(false);
			}
            
		}
		else if(creditCost > ProfileManager.Profile.Currency.Credits)
		{
			BuyGoldDialogData data = new BuyGoldDialogData();
			data.Item = item;
			data.Callback = (type) => { callback(type == BuyGoldDialogDismissedType.Purchased); };
			PopupSignal.Dispatch(data, true);
		}
		else{
			// This is reached only when coins, GXP and credits each cover their cost.
			callback(true);
		}
	}

	/// <summary>
	/// Finds cheapest crate with at least minimumCoins and costing less than the player's current credits
	/// </summary>
	public static CrateDefinition FindCheapestCrate(int minimumCoins)
	{
		//Find best crate
		int cheapest = 9999999;
		CrateDefinition bestCrate = null;
		// A crate qualifies only if it is purchasable, tagged NONE and holds at least
		// minimumCoins. Among those, the lowest credit cost strictly below the player's credits
		// wins, and on a tie the crate seen first is kept. The method returns null when no crate
		// qualifies.
		var crates = GlobalGameData.Data.CratesByID.Values.ToArray();
		foreach(var crate in crates)
		{
			if(crate.IsPurchasable && crate.Tags.Contains(GameItemTagCodes.NONE) && crate.Coins >= minimumCoins)
			{
				if(crate.CreditCost < cheapest && crate.CreditCost < ProfileManager.Profile.Currency.Credits)
				{
					cheapest = crate.CreditCost;
					bestCrate = crate;
				}
			}
		}
		return bestCrate;
	}
}
