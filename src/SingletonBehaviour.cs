using UnityEngine;

/// <summary>
/// A per-type singleton that is created on first access. Subclasses that override Awake or
/// OnDestroy must call the base method, or the instance is never registered or cleared.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			// Unity's overloaded == treats a destroyed component as null. After the instance is
			// destroyed, the next access searches the scene again or builds a new one.
			if (instance == null)
			{
				// Reuses an active object already in the scene, since FindObjectOfType does not
				// return inactive ones. A component found this way is not marked DontDestroyOnLoad
				// here.
				instance = Object.FindObjectOfType<T>();
				if (instance == null)
				{
					// No instance exists, so this creates a host object named after T that
					// survives scene loads. AddComponent runs Awake at once, which registers the
					// component and calls Init before the assignment below.
					GameObject go = new GameObject(typeof(T).Name);
					Object.DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// Reading Instance creates one if none exists, so calling this also forces creation.
	/// </summary>
	public static bool AssertInstance()
	{
		return Instance != null;
	}

	protected virtual void Awake()
	{
		// A second copy destroys its whole GameObject, including any other components on it, and
		// never reaches Init.
		if (instance != null && instance != this)
		{
			Object.Destroy(gameObject);
			return;
		}
		// Assigned before Init, so code in Init can read Instance without triggering a search or
		// creating another copy.
		instance = this as T;
		Init();
	}

	protected virtual void Init()
	{
	}

	protected virtual void OnDestroy()
	{
		// Only the registered copy clears the slot. Duplicates removed in Awake leave the live
		// instance in place.
		if (instance == this)
		{
			instance = null;
		}
	}
}
