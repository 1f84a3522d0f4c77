using UnityEngine;
using System.Collections.Generic;

public partial class SO_GrenadeLauncher
{
	public float lastTriggerTime;
	public AudioItem LaunchSound;
	public int MAX_GRENADES;
}
