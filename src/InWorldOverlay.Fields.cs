using UnityEngine;

public partial class InWorldOverlay
{
	public bool lockToEdges;
	public Transform target;
	public Vector3 targetOffset;
	/// <summary>
	/// Protected, so subclasses can read and set it.
	/// </summary>
	protected Vector2 graphicBounds;
}
