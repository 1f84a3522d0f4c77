/*
 * Destroys its object once lifeTime seconds have passed since Start.
 */
using UnityEngine;

public partial class SelfDestruct : MonoBehaviour
{
	void Start ()
	{
		dieTime = Time.time + lifeTime;
	}

	void Update ()
	{
		if (Time.time >= dieTime)
		{

			Destroy (gameObject);
		}
	}
}
