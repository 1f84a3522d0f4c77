using UnityEngine;
using System.Collections.Generic;

public partial class SO_GrenadeLauncher
{
	public GameObject EDITOR_Explosion_Prefab;
	public float lastTriggerTime;
	public AudioItem LaunchSound;
	public int MAX_GRENADES;
}
