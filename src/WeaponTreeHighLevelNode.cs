/*
 * Sets up one weapon tree tile. setActive turns the owned, buyable, researchable and premium flags
 * into backgrounds, a buy button, cost labels and tooltip data. The image loads asynchronously.
 * Button clicks are forwarded through signals that the mediator listens to.
 */
using UnityEngine;
using Twitch;
using IxroNix;

public partial class WeaponTreeHighLevelNode : MonoBehaviour, ITooltipTarget {
	public void setActive( bool owned, bool researchable, bool buyable, bool premium, int cost, Vector3 size) {
		Bounds.transform.localScale = size;
		NGUITools.AddWidgetCollider(gameObject);
		// The four background conditions give owned non-premium the active background, locked
		// non-buyable non-premium the inactive one, unowned buyable the buyable one, and premium
		// its own.
		NGUITools.SetEnabled(ActiveBackground, owned && premium == false);
		NGUITools.SetEnabled(InactiveBackground, owned == false && buyable == false && premium == false);
		NGUITools.SetEnabled(BuyableBackground, owned == false && buyable == true);
		NGUITools.SetEnabled(PremiumBackground, premium == true);
		bool enableBuyButton = owned == false && buyable == true;
		NGUITools.SetEnabled(XPButton.gameObject, enableBuyButton);
		if( enableBuyButton ) {
			// The stretches are updated before the collider is added, so the collider matches the
			// button's current size.
			UIStretch[] stretches = XPButton.GetComponentsInChildren<UIStretch>();
			for( int i = 0; i < stretches.Length; i++ ) {
				stretches[i].ManualUpdate();
			}
			NGUITools.AddWidgetCollider(XPButton.gameObject);
		}
		NGUITools.SetEnabled(CoinButton.gameObject, false);
		NGUITools.SetActive(InactiveBar, owned == false && buyable == false && premium == false);
		NGUITools.SetEnabled(InactiveCost.gameObject, owned == false && buyable == false && researchable == false);

		if( enableBuyButton ) {
			UIEventListener.Get(XPButton.gameObject).onClick += BuyButtonClick;
		}

		// A node that is not owned, buyable, researchable or premium is tinted grey and its hover
		// sound is turned off.
		if( owned == false && buyable == false && researchable == false && premium == false) {
			Image.color = ColorTG.FromHex(0x404040, 1.0f);
			Image.alpha = 1.0f;
			HoverSound.enabled = false;
		}

		NGUITools.SetActive(HoverState, false);
		Premium = premium;
		// The cost argument is replaced by the cost looked up by ID, so ID must be set before this
		// call.
		cost = GlobalGameData.Data.WeaponsByID[ID].GXPCost;
		CoinCost.text = InactiveCost.text = XPCost.text = cost.ToString();
		int tooltipPrice = premium == true ? 0 : cost;
		bool coinDisplay = researchable == false && premium == false;
		TooltipData = new WeaponTooltipData(ID, coinDisplay, buyable, tooltipPrice);
	}

	public void LoadImage(string path) {
		UIStretch stretch = Image.gameObject.GetComponent<UIStretch>();
		if( stretch ) {
			Image.transform.localPosition = new Vector3(2, -12, 2);
			stretch.relativeSize = new Vector2(0.075f, 0.055f);
		}
		// The texture arrives later through OnLoad, which checks Image because the tile may have
		// been destroyed by then.
		WebTextureManager.GetWebTexture(path, null, OnLoad);
	}

	private void OnLoad(WebTexture webTexture) {
		if( Image != null ) {
			Image.mainTexture = webTexture.Image;
		}
	}

	private void ResearchClick( GameObject go) {
		ResearchButtonClickedSignal.Dispatch(ParentWeaponNodeId, NodeId);
	}

	private void BuyButtonClick( GameObject go) {
		BuyButtonClickedSignal.Dispatch(ID);
	}

	public void SetEquippedState( bool value) {
		// Does nothing when EquippedState is not assigned.
		if( value == true && EquippedState != null ) {
			NGUITools.SetActive(EquippedState, true);
		} else if( value == false && EquippedState != null ) {
			NGUITools.SetActive(EquippedState, false);
		}
	}

	public ITooltipData GetTooltipData() {
		return TooltipData;
	}

	public UIWidget GetTooltipTarget() {
		return Bounds;
	}
}
