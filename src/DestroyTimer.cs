/*
 * Destroys its own game object once duration seconds have passed after Start runs.
 */
using UnityEngine;

[AddComponentMenu("Utilities/Destroy Timer")]
public partial class DestroyTimer : MonoBehaviour
{
	private void Start()
	{
		destroyTime = Time.time + duration;
	}

	private void Update()
	{
		if (Time.time >= destroyTime)
		{
			Object.Destroy(base.gameObject);
		}
	}
}
