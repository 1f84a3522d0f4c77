using UnityEngine;

public partial class FPSDemoReactivator
{
	/// <summary>
	/// Both delays start at 0, and no minimum is enforced here.
	/// </summary>
	public float StartDelay;
	public float TimeDelayToReactivate;
}
