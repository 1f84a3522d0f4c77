using UnityEngine;

/// <summary>
/// The root of the resource bundle: each path in Paths names the object at the same index in Objects.
/// </summary>
public class ResourcesHolder : MonoBehaviour
{
	public string[] Paths = new string[0];
	public Object[] Objects = new Object[0];
}
