using UnityEngine;

public partial class RemotePlayerColliderHandler
{
	public Vector3 basePos;
	public CapsuleCollider bodyColl;
	public RemotePlayer remotePlayer;
	public Transform thisTrans;
}
