using System.Collections.Generic;
using UnityEngine;

public partial class RagdollLauncher
{
	public GameObject barrel;
	public GameObject barrelEnd;
	public GameObject barrelStart;
	public int HorizontalSpeed;
	public bool isTurningRight;
	public bool isTurningUp;
	public float MaxHorizontalAngle;
	public float MaxRagdollForce;
	public int MaxRagdolls;
	public float MaxSpawnTime;
	public float MaxVerticalAngle;
	public float MinHorizontalAngle;
	public float MinRagdollForce;
	public float MinSpawnTime;
	public float MinVerticalAngle;
	public GameObject playerHolder;
	public List<RemotePlayer> playerPool;
	/// <summary>
	/// Mathf.Rad2Deg is about 57.2958, so 1 radian is about 57.3 degrees.
	/// </summary>
	private const float radToDeg = Mathf.Rad2Deg;
	public float secondUntilLaunch;
	public GameObject turret;
	public float turretStartingAngle;
	public int VerticalSpeed;
}
