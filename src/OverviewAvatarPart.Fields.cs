using strange.extensions.mediation.impl;
using Twitch;
using UnityEngine;

public partial class OverviewAvatarPart
{
	/// <summary>
	/// The label and hover object have no initialiser; both are null until assigned.
	/// </summary>
	public UITextField SlotLabel;
	public GameObject HoverState;
}
