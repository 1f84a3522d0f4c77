using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using ZALDATEC;

public partial class Ai_JumpLink
{
	public AiBot bot;
	public float botSteeringDistance;
	public bool calculateEndPosition;
	public bool editorUpdate;
	public bool fallDown;
	public Vector3 jumpLinkDirection;
	public float lastTriggerTime;
	public OffMeshLink offMeshLink;
	public Vector3 startJumpVelocity;
	public Quaternion startRotation;
	public Vector3 velocity;
	public Vector3 startVelocity;
}
