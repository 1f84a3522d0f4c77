using Twitch;
using UnityEngine;
using MonoBehaviour = UnityEngine.MonoBehaviour;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using CapsuleCollider = UnityEngine.CapsuleCollider;
using View = strange.extensions.mediation.impl.View;

public partial class DetailsPanel
{
	/// <summary>
	/// Static, so Unity never serializes it and every panel shares it. It is null until assigned.
	/// </summary>
	public static string PrefabPath;
	public WeaponDetailPanel WeaponDetails;
	public PwnDetailPanel PwnDetails;
	public BodyPartDetailPanel BodyPartDetails;
	public CrateDetailsPanel CrateDetails;
	public bool ShowShopButtons;
	public bool ReducedFunctionality;
	public int selectedPwnSlotIndex;
	/// <summary>
	/// Vector2 is a value type, so this is (0, 0) when nothing sets it.
	/// </summary>
	public Vector2 AnchorRelativeOffset;
}
