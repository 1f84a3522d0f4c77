/*
 * Serves Resources.Load-style lookups either from Unity's Resources folder or from a single
 * "Resources" asset bundle. LoadResourceBundle starts the bundle load and, once the bundle is
 * ready, an async load of its "ResourceBundle" object. Update must then be called repeatedly to
 * finish that load, fill ResourceDict and fire the stored success callback. LoadedPercentage runs
 * 0–0.9 for the bundle and 0.9–1.0 for the object load.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class ResourceBundle {
	public static float LoadedPercentage = 0.0f;

	/// <summary>
	/// Set by Init; decides whether Load reads ResourceDict or calls Resources.Load.
	/// </summary>
	static bool UseResourceBundle = false;
	static System.Action SuccessCallback;
	static System.Action ProgressCallback;
	static System.Action FailureCallback;

	static AssetBundleRequest Async;

	static Dictionary<string, Object> ResourceDict = new Dictionary<string, Object>();
	static List<GameObject> GameObjects = new List<GameObject>();

	public static void Init()
	{
		if (Application.isEditor)
		{
			// In the editor the bundle is used only when this client preference is set.
			UseResourceBundle = ClientPrefs.GetBool("QuickStart.LoadFromResourceBundle", false);
		}
		else
		{
			UseResourceBundle = true;
		}
	}

	public static void LoadResourceBundle(System.Action progressCallback, 
		System.Action successCallback, 
		System.Action failureCallback)
	{
		Init ();

 		if (!UseResourceBundle)
		{
			// Without a bundle, loading finishes at once with no progress calls.
			LoadedPercentage = 1f;
			successCallback();
			return;
		}

		string bundleName = "Resources";

		AssetManager.LoadAssetBundle(bundleName, 100, 
			(ProgressState bundleState, float progress) => {
				switch(bundleState)
				{
			case ProgressState.LOADING:
				// Example: a progress of 0.5 sets 0.45.
				LoadedPercentage = 0.9f * progress;
				break;
			
			case ProgressState.PROCESSING:
				break;
			}
			
			// Dispatch the progress callback
			progressCallback();
		}
		, 
			(AssetBundle assetBundle) => 
		{
			if(assetBundle == null)
			{
				failureCallback();
				return;
			}

			Debug.Log ("ResourceBundle() - asset bundle ready");
			LoggingUtilities.ExternalLog ("ResourceBundle() - asset bundle ready");

			// The callbacks are stored for Update, which does nothing until Async is set here.
			Async = assetBundle.LoadAssetAsync ("ResourceBundle", typeof(GameObject));

			SuccessCallback = successCallback;
			ProgressCallback = progressCallback;
			FailureCallback = failureCallback;
		});
	}

	public static void Update()
	{
		if (Async != null) 
		{
			if(Async.isDone)
			{
				ParseResourceBundle();

				LoadedPercentage = 1f;
				SuccessCallback();

				// Clearing Async stops Update from parsing and firing success a second time.
				Async = null;
			}
			else
			{
				// Example: an async progress of 0.5 gives 0.95.
				LoadedPercentage = 0.9f + 0.1f * Async.progress;
				ProgressCallback();
			}
		}
	}

	private static void ParseResourceBundle()
	{
		GameObject bundleGameObject = (GameObject)Async.asset;
		ResourcesHolder resourcesHolder = bundleGameObject.GetComponent<ResourcesHolder>();

		string text = string.Empty;

		// Paths and Objects are parallel arrays matched by index; a path appearing twice makes
		// Dictionary.Add throw.
		for (int i = 0; i < resourcesHolder.Paths.Length; i++)
		{
			text += resourcesHolder.Paths[i] + "\n";
			ResourceDict.Add(resourcesHolder.Paths[i], resourcesHolder.Objects[i]);
			HoldGameObjects(resourcesHolder.Objects[i] as GameObject);
		}
		Debug.LogWarning("Found " + ResourceDict.Count + " files in the resource bundle!");
		Debug.LogWarning("Found " + GameObjects.Count + " gameobjects to hold reference to!");
	}

	/// <summary>
	/// Keeps references to the object itself, its direct children and any GameObject held in a
	/// public field of its components.
	/// </summary>
	private static void HoldGameObjects(GameObject go)
	{
		if (go == null)
			return;

		if (!GameObjects.Contains(go))
		{
			GameObjects.Add(go);
		}

		for(int i = 0; i < go.transform.childCount; i++)
		{
			GameObject childGO = go.transform.GetChild(i).gameObject;
			if(!GameObjects.Contains(childGO))
			{
				GameObjects.Add(childGO);
			}
		}

		System.Type gameObjectType = typeof(GameObject);
		System.Type transformType = typeof(Transform);
		foreach (Component component in go.GetComponents<Component>())
		{
			if (component == null || component.GetType() == transformType)
				continue;

			System.Type type = component.GetType();
			FieldInfo[] fields = type.GetFields();
			foreach(FieldInfo fieldInfo in fields)
			{
				if (fieldInfo.FieldType != gameObjectType)
					continue;

				if(fieldInfo.Name == "gameObject")
					continue;

				var valueRef = fieldInfo.GetValue(component) as GameObject;
				// A null field value is also added, at most once given the Contains check.
				if (!GameObjects.Contains(valueRef))
					GameObjects.Add(valueRef);
			}
		}
	}

	public static Object Load (string path)
	{
		if(!UseResourceBundle)
		{
			var obj = Resources.Load(path);
			return obj;
		}
		
		if(ResourceDict.ContainsKey(path))
		{
			return ResourceDict[path];
		}
		
		Debug.LogError("Could not find Resource for: " + path);
		return null;
	}

	/// <summary>
	/// When the bundle is in use, the type argument is ignored.
	/// </summary>
	public static Object Load (string path, System.Type type)
	{
		if(!UseResourceBundle)
		{
			var obj = Resources.Load(path, type);
			return obj;
		}

		if(ResourceDict.ContainsKey(path))
		{
			return ResourceDict[path];
		}
		
		Debug.LogError("Could not find Resource for: " + path);
		return null;
	}
}
