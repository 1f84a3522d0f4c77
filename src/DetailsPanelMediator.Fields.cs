using Twitch;
using Twitch.DataContracts.Profile;
using UnityEngine;
using strange.extensions.mediation.impl;
using Avatar = Twitch.DataContracts.Profile.Avatar;

public partial class DetailsPanelMediator
{
	public string ID;
	public int pwnIndex;
	[Inject]
	public DetailsPanel view { get; set; }
	[Inject]
	public WeaponTreeModel WeaponTreeModel { get; set; }
}
