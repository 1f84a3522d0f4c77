using UnityEngine;

public partial class ColliderMaterialBehaviour
{
	public Collider materialCollider;
	public ColliderMaterialTypes materialType;
}
