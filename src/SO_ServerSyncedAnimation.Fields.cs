using UnityEngine;
using System;

public partial class SO_ServerSyncedAnimation
{
	public AnimationSyncAction[] Actions;
	public float lastTime;
	public string startingAnimationName;
}
