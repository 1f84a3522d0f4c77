/*
 * Shows a grenade's blast area as a mark plus optimal and maximum radius spheres that fade out and
 * then destroy themselves. Create instantiates the prefab under one shared container and calls
 * SetRadiuses. SetRadiuses scales the spheres and starts the fade timer that Update counts down.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/Utility/Grenade Explosion Sphere")]
public partial class GrenadeExplosionSphere : MonoBehaviour
{
	private void Update()
	{
		if (this.FadeOutSpheresAt > 0f)
		{
			// Alpha falls linearly from 0.3 to 0 over the fade. With a 2 s duration, 1 s before
			// FadeOutSpheresAt it is 0.3 * 1 / 2 = 0.15.
			float a = 0.3f * (this.FadeOutSpheresAt - Time.time) / this.FadeOutSpheresDuration;
			this.GrenadeExplosionMark.GetComponent<Renderer>().material.color = MaterialUtilities.GetAlphadVersion(this.GrenadeExplosionMark.GetComponent<Renderer>().material.color, a);
			this.GrenadeExplosionOptimalSphere.GetComponent<Renderer>().material.color = MaterialUtilities.GetAlphadVersion(this.GrenadeExplosionOptimalSphere.GetComponent<Renderer>().material.color, a);
			this.GrenadeExplosionMaxSphere.GetComponent<Renderer>().material.color = MaterialUtilities.GetAlphadVersion(this.GrenadeExplosionMaxSphere.GetComponent<Renderer>().material.color, a);
			if (Time.time > this.FadeOutSpheresAt)
			{
				// Once past the deadline the marker becomes -1, so the next Update takes the
				// destroy branch.
				this.FadeOutSpheresAt = -1f;
			}
		}
		else
		{
			base.enabled = false;
			Object.Destroy(base.gameObject);
		}
	}

	public void SetRadiuses(float optimalRadius, float maxRadius)
	{
		// Scale is twice the radius, so radius 3 gives 6 on each axis.
		this.GrenadeExplosionOptimalSphere.transform.localScale = 2f * new Vector3(optimalRadius, optimalRadius, optimalRadius);
		this.GrenadeExplosionMaxSphere.transform.localScale = 2f * new Vector3(maxRadius, maxRadius, maxRadius);
		this.FadeOutSpheresAt = Time.time + this.FadeOutSpheresDuration;
	}

	public static void Create(Vector3 pos, float optimalRadius, float maxRadius)
	{
		// The container is created once and reused for every later sphere.
		if (GrenadeExplosionSphere.Container == null)
		{
			GrenadeExplosionSphere.Container = new GameObject("ExlosionSphereContainer");
		}
		GameObject gameObject = Object.Instantiate(ResourceBundle.Load("Prefabs/Fx/GrenadeExplosionSphere"), pos, Quaternion.identity) as GameObject;
		gameObject.transform.parent = GrenadeExplosionSphere.Container.transform;
		GrenadeExplosionSphere component = gameObject.GetComponent<GrenadeExplosionSphere>();
		component.SetRadiuses(optimalRadius, maxRadius);
	}
}
