using UnityEngine;
using System;

public partial class SO_ServerSyncedServerObjectEnabler
{
	public SOEnablerSyncAction[] Actions;
	public float lastTime;
	public bool StartEnabled;
}
