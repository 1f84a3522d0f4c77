/*
 * Wires the award notification view to its scene objects when registered. It wraps the template
 * and the coin and XP total texts found under BottomAnchor, records where the template sits, makes
 * the template fully transparent and pushes the starting totals.
 */
using UnityEngine;
using UI;
using static UI_AwardNotifications;
using Twitch;

public partial class AwardNotificationsMediator : GameSessionMediator
{
	#region mediator
	
	protected override Navigable GetView()
	{
		return view;
	}

	public override void OnRegister()
	{
		base.OnRegister();

		view.template = new AwardNotification(transform.Find("BottomAnchor/Template"));
		view.totalCoinField = new TextMeshField(transform.Find("BottomAnchor/Totals/CoinText"));
		view.totalCoinLabel = new TextMeshField(transform.Find("BottomAnchor/Totals/CoinLabel"));
		view.totalXPField = new TextMeshField(transform.Find("BottomAnchor/Totals/XPText"));
		view.totalXPLabel = new TextMeshField(transform.Find("BottomAnchor/Totals/XPLabel"));
		// Read once from the template's own local Y at registration, so moving the template later
		// does not change it.
		view.bottomSpace = view.template.RootGO.transform.localPosition.y;
		view.template.SetAlpha(0.0f);
		// enable ,this value so we can get a default of 0 and not get the cointext stuck on -1.
		view.UpdateTotals(view.totalCoins, view.totalXp, -1);		
	}

	#endregion

	
	#region clean up
	
	public override void OnRemove()
	{
		base.OnRemove();
	}
	
	#endregion
}
