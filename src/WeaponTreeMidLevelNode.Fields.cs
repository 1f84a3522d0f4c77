using UnityEngine;
using Twitch.DataContracts.Profile;
using Twitch;

public partial class WeaponTreeMidLevelNode
{
	public UIWidget Border;
	public UIWidget BoundsWidget;
	public int nodeId;
	public WeaponNodeTypes NodeType;
	public bool Purchased;
	public bool Researchable;
	public bool Researched;
	public UIWidget AlphaBackground;
	public UIButton BuyButton;
	public Color XPHover;
	public Color XPPressed;
	public Color XPColor;
	public GameObject Star;
	public GameObject InactiveBar;
	public GameObject HoverState;
	public UITextField InactiveCost;
	public UITextField Cost;
}
