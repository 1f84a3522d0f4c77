using UnityEngine;

public partial class AnimEventTriggerFunction
{
	public GameObject triggerObject;
	public string eventName;
}
