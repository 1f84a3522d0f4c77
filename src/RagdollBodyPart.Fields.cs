using UnityEngine;

public partial class RagdollBodyPart
{
	public bool colliding;
	public bool justExitedCollision;
	public bool preventFling;
	public int ragdollLayer;
	public bool wasKinematic;
}
