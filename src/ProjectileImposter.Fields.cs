using System;
using System.Collections.Generic;
using ZALDATEC;
using UnityEngine;
using Twitch;
using Twitch.DataContracts.GameServer;

public partial class ProjectileImposter
{
	public AudioItem BounceSound;
	public List<Transform> GrenadeVisibilityControlledChildren;
	/// <summary>
	/// An int id with no initialiser, so it starts at 0.
	/// </summary>
	public int playerId;
	public GameObject PrefabToSpawnOnExplode;
	public WeaponScript Weapon;
}
