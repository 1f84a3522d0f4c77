/*
 * When Init is called, activates the plane, tags it EditorOnly and disables any collider on it.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class MinimapPlane : MonoBehaviour
{
	public void Init()
	{
		gameObject.SetActive(true);
		gameObject.tag = "EditorOnly";
		if (GetComponent<Collider>() != null)
		{
			GetComponent<Collider>().enabled = false;
		}
	}
}
