using UnityEngine;

public partial class ActivateObjectInAIMode
{
	public bool OnlyActivateOnTD;
}
