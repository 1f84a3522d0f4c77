using UnityEngine;
using System;

public partial class SO_ServerSyncedGameObjectEnabler
{
	public GOEnablerSyncAction[] Actions;
	public float lastTime;
	public bool Recursive;
	public bool StartEnabled;

	public partial class GOEnablerSyncAction
	{
		public string TriggerAt;
		public float TriggerAtSeconds;
		public bool Enable;
	}
}
