using UnityEngine;
using Twitch;
using IxroNix;

public partial class WeaponTreeHighLevelNode
{
	public UIWidget Bounds;
	public string ID;
	public UITexture Image;
	public short NodeId;
	public string ParentWeaponNodeId;
	public bool Premium;
	public int Row;
	public GameObject ActiveBackground;
	public GameObject InactiveBackground;
	public GameObject BuyableBackground;
	public GameObject PremiumBackground;
	public GameObject InactiveBar;
	public GameObject HoverState;
	public GameObject EquippedState;
	public UIButton XPButton;
	public UIButton CoinButton;
	public UITextField InactiveCost;
	public UITextField CoinCost;
	public UITextField XPCost;
	public UIButtonSound HoverSound;
	public strange.extensions.signal.impl.Signal<string, short> ResearchButtonClickedSignal = new strange.extensions.signal.impl.Signal<string, short>();
	public strange.extensions.signal.impl.Signal<string> BuyButtonClickedSignal = new strange.extensions.signal.impl.Signal<string>();
	public WeaponTooltipData TooltipData;
}
