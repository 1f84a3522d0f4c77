using Twitch;
using UnityEngine;

public partial class SO_TractorBeam
{
	public Vector3 EndPoint;
}
