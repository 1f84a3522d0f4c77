using UnityEngine;
using MadGoat_SSAA;

public partial class WorldOverlayBase
{
	public Vector2 halfRes;
	public RectTransform localTransform;
	public float ssaaMod; // also: Vector3=3
}
