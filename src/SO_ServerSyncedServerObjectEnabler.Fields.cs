using UnityEngine;
using System;

public partial class SO_ServerSyncedServerObjectEnabler
{
	public SOEnablerSyncAction[] Actions;
	public float lastTime;
	public bool StartEnabled;

	public partial class SOEnablerSyncAction
	{
		public string TriggerAt;
		public float TriggerAtSeconds;
		public bool Enable;
	}
}
