using UnityEngine;
using Twitch.DataContracts.Profile;
using Twitch;

public partial class WeaponTreeMidLevelNode
{
	public UIWidget Border;
	public UIWidget BoundsWidget;
	public short nodeId;
	public WeaponNodeTypes NodeType;
	public bool Purchased;
	public bool Researchable;
	public bool Researched;
}
