using UnityEngine;

public partial class Billboard
{
	public bool LockXOrientation;
	public bool LockYOrientation;
	public bool LockZOrientation;
	public Vector3 PostRotation;
}
