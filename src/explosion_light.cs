/*
 * Eases a Light's intensity toward the seconds left until lifeTime ends, then destroys its object.
 */
using UnityEngine;

public partial class explosion_light : MonoBehaviour
{
	void Start ()
	{
		explosionLight = GetComponent <Light> ();
		dieTime = Time.time + lifeTime;
	}
	
	void Update ()
	{
		float tempTimeVar = dieTime - Time.time;
		// A factor of deltaTime × 10 covers about 17% of the gap per frame at 60 fps.
		explosionLight.intensity = Mathf.Lerp(explosionLight.intensity,tempTimeVar,Time.deltaTime * 10);

		if (dieTime <= Time.time)
		{
			Object.Destroy (gameObject);
		}
	}
}
