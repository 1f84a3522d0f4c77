using UnityEngine;
using System;
using System.Reflection;

public partial class SO_ServerSyncedComponentEnabler
{
	public CompEnablerSyncAction[] Actions;
	public Component ComponentToChange;
	public PropertyInfo EnabledProperty;
	public float lastTime;
	public bool StartEnabled;

	public partial class CompEnablerSyncAction
	{
		public string TriggerAt;
		public float TriggerAtSeconds;
		public bool Enable;
	}
}
