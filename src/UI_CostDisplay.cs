/*
 * Shows a price as a coin amount and a credit amount, each an icon plus text found by child name
 * in Awake. SetCost hides any currency whose cost is not positive and places the visible ones on
 * one row: either credits right after coins, or credits right-aligned to a given width. GetSize
 * reports the row's extent from those same positions.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/UI/Components/UI_CostDisplay")]
public partial class UI_CostDisplay : MonoBehaviour {

	public UI_Element UIElement { get; private set; }

	/// <summary>
	/// Width is the right edge of the last visible currency, so when both show, credits (placed
	/// after coins by SetCost) decide it, and height also comes from that last one. With neither
	/// visible the result is 0 by 0.
	/// </summary>
	public Rect GetSize () {
		Rect sizeRect = new Rect();
		sizeRect.width = 0;
		sizeRect.height = 0;
		if (coins.UIElement.IsVisible) {
			Rect coinRect = coins.GetRect();
			sizeRect.width = coins.UIElement.X + coinRect.width;
			sizeRect.height = coinRect.height;
		}
		
		if (credits.UIElement.IsVisible) {
			Rect creditRect = credits.GetRect();
			sizeRect.width = credits.UIElement.X + creditRect.width;
			sizeRect.height = creditRect.height;
		}
		return sizeRect;
	}

	void Awake () {
		UIElement = GetComponent<UI_Element>();
		coins = new CurrencyType(transform.Find("CoinCost"));
		credits = new CurrencyType(transform.Find("CreditCost"));
	}


	#region Compatibility with UI_Element
	public bool IsVisible {
		get { return UIElement.IsVisible; }
		set { UIElement.IsVisible = value; }
	}
	#endregion


	public void SetCost (int coinCost, int creditCost, float width) {
		// The assignment sets visibility and the if tests that same value, so a cost of 0 or less
		// hides the currency and leaves its old text in place.
		if ( ( coins.UIElement.IsVisible = (coinCost > 0) ) ) {
			coins.SetCost(coinCost);
		}

		if ( ( credits.UIElement.IsVisible = (creditCost > 0) ) ) {
			credits.SetCost(creditCost);
			Rect creditRect = credits.GetRect();

			credits.UIElement.X = width - creditRect.width;
		}
	}
	public void SetCost (int coinCost, int creditCost) {
		float offsetX = 0f;
		if ( ( coins.UIElement.IsVisible = (coinCost > 0) ) ) {
			coins.SetCost(coinCost);
			offsetX = coins.GetRect().width;
		}

		if ( ( credits.UIElement.IsVisible = (creditCost > 0) ) ) {
			credits.SetCost(creditCost);
			credits.UIElement.X = offsetX;
		}
	}


	private partial class CurrencyType {
		public CurrencyType (Transform transform) {
			UIElement = transform.GetComponent<UI_Element>();
			textField = transform.Find("Text").GetComponent<GUIText>();
			icon = transform.Find("Icon").GetComponent<GUITexture>();
		}
		
		public UI_Element UIElement { get; private set; }
		public void SetCost (int cost) {
			textField.text = cost.ToString();
		}
		
		public Rect GetRect () {
			Rect iconRect = icon.GetScreenRect();
			Rect textRect = textField.GetScreenRect();
			
			sizeRect.width = iconRect.width + textRect.width;
			sizeRect.height = Mathf.Max(iconRect.height, textRect.height);
			
			return sizeRect;
		}
	}
}
