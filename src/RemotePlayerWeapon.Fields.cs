using UnityEngine;
using System.Collections.Generic;
using Twitch;

public partial class RemotePlayerWeapon
{
	public RemotePlayer remotePlayer;
	public RemoteWeaponAnimations WeaponAnimations;
	public WeaponFx WeaponFx;
}
