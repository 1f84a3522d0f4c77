using UnityEngine;

public partial class explosion_light
{
	public float dieTime;
	public Light explosionLight;
	public float lifeTime;
}
