using UnityEngine;

public partial class RemotePlayerColliderHandler
{
	public Vector3 basePos;
	public CapsuleCollider bodyColl;
	State changed;
	public RemotePlayer remotePlayer;
	public Transform thisTrans;

	/// <summary>
	/// Moving is the only member, so the changed field always starts as moving.
	/// </summary>
	enum State { moving }
}
