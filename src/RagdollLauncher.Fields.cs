using System.Collections.Generic;
using UnityEngine;

public partial class RagdollLauncher
{
	public int HorizontalSpeed;
	public bool isTurningRight;
	public bool isTurningUp;
	public GameObject playerHolder;
	public List<RemotePlayer> playerPool;
	public float secondUntilLaunch; // also: int=1
	public GameObject turret;
	public int VerticalSpeed;
}
