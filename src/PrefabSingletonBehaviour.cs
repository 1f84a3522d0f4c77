using UnityEngine;

public class PrefabSingletonBehaviour<T> where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			// Search order: cached instance, any active scene object, Resources "Prefabs/<type
			// name>", then a new empty object.
			if (instance == null)
			{
				instance = Object.FindObjectOfType<T>();
				if (instance == null)
				{
					GameObject prefab = Resources.Load<GameObject>("Prefabs/" + typeof(T).Name);
					GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject(typeof(T).Name);
					// Survives scene loads.
					Object.DontDestroyOnLoad(go);
					instance = go.GetComponent<T>() ?? go.AddComponent<T>();
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// Reads Instance, so it may create the object as a side effect.
	/// </summary>
	public static bool AssertInstance()
	{
		return Instance != null;
	}
}
