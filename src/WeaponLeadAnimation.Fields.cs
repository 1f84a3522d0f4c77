using UnityEngine;

public partial class WeaponLeadAnimation
{
	public float rotationSpeed;
}
