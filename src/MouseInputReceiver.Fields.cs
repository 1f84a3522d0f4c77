using UnityEngine;

public partial class MouseInputReceiver
{
	public bool isMouseOver;
	/// <summary>
	/// Two floats with no initialiser, so both start at 0.
	/// </summary>
	public float timeMouseOut;
	public float MouseOutDelay;
}
