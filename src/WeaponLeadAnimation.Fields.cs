using UnityEngine;

public partial class WeaponLeadAnimation
{
	public float rotationSpeed;
	public float recenterSpeed;
	public Rect rotationClamp;
	public Transform objectToAnimate;
	/// <summary>
	/// Private and not marked [SerializeField], so Unity does not save it.
	/// </summary>
	private SimpleMouseLook simpleMouseLook;
}
