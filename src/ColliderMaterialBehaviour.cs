/*
 * On Awake, caches the object's Collider, then deactivates the whole object.
 */
using UnityEngine;

public partial class ColliderMaterialBehaviour : MonoBehaviour
{
	public void Awake()
	{
		this.materialCollider = base.GetComponent<Collider>();
		base.gameObject.SetActive(false);
	}
}
