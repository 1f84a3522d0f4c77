using UnityEngine;

public partial class SkinTile
{
	public UISprite ActiveBorder;
	public UIWidget Bounds;
	public UIButton BuyButton;
	/// <summary>
	/// Created per tile, so a listener added to one tile never hears another tile's purchases.
	/// </summary>
	public strange.extensions.signal.impl.Signal<string> BuySkinSignal = new strange.extensions.signal.impl.Signal<string>();
	public UITextField Cost;
	public TextTooltipData Data;
	public GameObject HoverState;
	public UITexture Image;
}
