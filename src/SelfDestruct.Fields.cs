using UnityEngine;

public partial class SelfDestruct
{
	public float dieTime;
	public float lifeTime;
}
