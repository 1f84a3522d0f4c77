/*
 * Base for level objects: SetEnabled toggles the component, and GetClientID weights the position
 * axes into one int, e.g. (1,2,3) gives 30201000.
 */
using UnityEngine;

public class ServerObject : MonoBehaviour
{
	public virtual void SetEnabled( bool en )
	{
		enabled = en;
	}

	public int GetClientID()
	{
		return (int)( transform.position.x * 1000 +
				transform.position.y * 100000 +
				transform.position.z * 10000000 );
	}
}
