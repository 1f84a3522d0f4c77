using UnityEngine;
using System;
using System.Reflection;

public partial class SO_ServerSyncedComponentEnabler
{
	public CompEnablerSyncAction[] Actions;
	public PropertyInfo EnabledProperty;
	public float lastTime;
	public bool StartEnabled;
}
