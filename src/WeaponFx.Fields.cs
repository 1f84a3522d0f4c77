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
	/// <summary>
	/// Right is declared first, so it is the default value.
	/// </summary>
	public enum WeaponHeldIn
	{
		Right,
		Left,
	}

	public WeaponHeldIn HoldInHand;
	public bool CleanedRotations;
	public Material currentEffect;
	public Texture KillIcon;
	/// <summary>
	/// Initialized here, so it is never null before first use unless reassigned.
	/// </summary>
	public List<Material> MaterialsToDestroy = new List<Material>();
	/// <summary>
	/// Each key maps to exactly one array; adding the same material twice with Add throws.
	/// </summary>
	public Dictionary<Material, Material[]> modifiedMaterials = new Dictionary<Material, Material[]>();
	/// <summary>
	/// A C# event; it stays null until someone subscribes.
	/// </summary>
	public event Action<GameObject> OnMeshRebuilt;
}
