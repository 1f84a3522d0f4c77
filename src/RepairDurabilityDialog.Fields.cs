using UnityEngine;
using Twitch;
using Twitch.DataContracts.Profile;
using Twitch.Client.Model.MainMenu;
using strange.extensions.signal.impl;

public partial class RepairDurabilityDialog
{
	public bool awaitingTileUpdate;
	public Weapon BrokenWeapon;
	public Signal DataUpdatedSignal;
}
