using UnityEngine;
using System;
using System.Collections.Generic;

public partial class WeaponBaseOverrides
{
	public string CrosshairPrefabName;
	public AudioClip FireSoundClip;
	public GameObject LocalMuzzleFlashPrefab;
	public AudioClip MeleeHitSoundClip;
	public AudioClip OutOfAmmoFireSoundClip;
	public AudioClip PostReloadSoundClip;
	public AudioClip PreReloadSoundClip;
	public AudioClip ReloadSoundClip;
	public GameObject RemoteMuzzleFlashPrefab;
	public string ScopeTextureName;
}
