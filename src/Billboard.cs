/*
 * Turns the object every frame, also in the editor, to face the main camera, then adds
 * PostRotation. A locked axis uses the object's own coordinate, so camera offset along it is
 * ignored.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/Props/Billboard")]
[ExecuteInEditMode]
public partial class Billboard : MonoBehaviour
{
	private void Update()
	{
		if (Camera.main == null)
		{
			return;
		}
		Vector3 vector = Camera.main.transform.position;
		if (this.LockXOrientation)
		{
			vector.x = base.transform.position.x;
		}
		if (this.LockYOrientation)
		{
			vector.y = base.transform.position.y;
		}
		if (this.LockZOrientation)
		{
			vector.z = base.transform.position.z;
		}
		base.transform.LookAt(vector);
		base.transform.Rotate(this.PostRotation);
	}
}
