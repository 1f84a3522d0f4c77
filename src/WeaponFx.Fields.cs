using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;

public partial class WeaponFx
{
	public bool CleanedRotations;
	public Material currentEffect;
	public Texture KillIcon;
	public List<Material> MaterialsToDestroy;
}
