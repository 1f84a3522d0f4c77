/*
 * Extension helpers over Unity's GameObject and Transform hierarchy. They set layers and rotations
 * recursively, run a depth-bounded child search, look up components by type or interface, merge,
 * destroy or detach children, build path strings, create prefabs and reparent objects. Most of
 * them walk the transform tree by child index or by recursion. The reparenting helpers keep local
 * position and scale across a change of parent.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GameObjectUtilities
{
	public static void SetLayerRecursively(this GameObject gameObject, int layer)
	{
		gameObject.layer = layer;
		for (int i = 0; i < gameObject.transform.childCount; i++) {
			// The walk is depth-first over the whole subtree, so every descendant ends on the same
			// layer.
			SetLayerRecursively (gameObject.transform.GetChild (i).gameObject, layer);
		}
	}

	public static void SetLocalRotationRecurively(this GameObject gameObject, Quaternion rotation)
	{
		SetLocalRotationRecurively(gameObject.transform, rotation);
	}

	public static void SetLocalRotationRecurively(this Transform trans, Quaternion rotation)
	{
		trans.localRotation = rotation;
		for (int i = 0; i < trans.transform.childCount; i++) {
			var child = trans.transform.GetChild(i);
			SetLocalRotationRecurively(child, rotation);
		}
	}

	public static Transform FindChildRecursive(this Transform transform, string transformChildName)
	{
		// With the default depth of 10, the search reaches eleven levels down, because each call
		// checks direct children before recursing.
		return transform.FindChildRecursive(transformChildName, 10);
	}
	
	public static Transform FindChildRecursive(this Transform transform, string transformChildName, int depth)
	{
		// Direct children are checked first, so a shallow match wins over a deeper one. After that
		// the search goes depth-first through the children in index order.
		var found = transform.Find(transformChildName);
		if (found != null)
			return found;
		
		if (depth == 0)
			return null;
		
		Transform result = null;
		foreach (Transform child in transform)
		{
			result = child.FindChildRecursive(transformChildName, depth - 1);
			if (result != null)
				return result;
		}
		
		return null;
	}

	public static int GetChildIndex(this Transform parent, Transform childToFind)
	{
		for(int i = 0; i < parent.childCount; i++)
		{
			var child = parent.GetChild(i);
			// Returns -1 when childToFind is not a direct child of parent.
			if(child.Equals(childToFind))
			{
				return i;
			}
		}
		return -1;
	}
	
	public static T GetComponentInChildren<T>(this Component comp, bool includeInactive) where T : Component
	{
		return comp.gameObject.GetComponentInChildren<T>( includeInactive );
	}
	
	public static T GetComponentInChildren<T>(this GameObject go, bool includeInactive) where T : Component
	{
		// All matches are gathered, with inactive objects included when asked, and the first one
		// is returned; the result is null when there are none.
		T[] comps = go.GetComponentsInChildren<T>( includeInactive );
		if( comps.Length > 0 )
		{
			return comps[0];
		}
		return null;
	}

	public static T GetComponentInParents<T>(this Component comp) where T : Component
	{
		return comp.gameObject.GetComponentInParents<T>();
	}
	
	public static T GetComponentInParents<T>(this GameObject go) where T : Component
	{
		Transform t = go.transform;
		// The object itself is checked before its ancestors. The walk ends at the root, where
		// parent is null, and then returns null.
		T comp = t.GetComponent<T>();
		if( comp != null )
		{
			return comp;
		}
		
		
		while( t != null )
		{
			t = t.transform.parent;
			if( t != null )
			{
				comp = t.GetComponent<T>();
			}
			if( comp != null )
			{
				return comp;
			}
		}
		
		return null;
	}

	public static T GetComponentOfInterface<T>(this GameObject go) where T : class
	{
		T[] comps = go.GetComponentsOfInterface<T>();
		if( comps.Length > 0 )
		{
			return comps[0];
		}
		return null;
	}
	
	public static T[] GetComponentsOfInterface<T>(this GameObject go) where T : class
	{
		Component[] comps = go.GetComponents<Component>();
		var returnComps = new List<T>();
		foreach(Component comp in comps)
		{
			// Filtering Component instances with is/as lets T be any class or interface type that
			// a component implements.
			if (comp is T)
			{
				returnComps.Add(comp as T);
			}
		}
		return returnComps.ToArray();
	}

	public static T[] GetComponentsOfInterfaceInChildren<T>(this GameObject go) where T : class
	{
		// The search covers the object itself and its descendants.
		Component[] comps = go.GetComponentsInChildren<Component>();
		var returnComps = new List<T>();
		foreach(Component comp in comps)
		{
			if (comp is T)
			{
				returnComps.Add(comp as T);
			}
		}
		return returnComps.ToArray();
	}
	
	
	
	public static void MergeChildren(GameObject fromGO, GameObject toGO)
	{
		// Iterating backwards keeps the indices valid while children move out of fromGO. A child
		// whose name matches a direct child of toGO is merged into that child recursively; any
		// other child is reparented whole.
		for(int i = fromGO.transform.childCount - 1; i >= 0; i--)
		{
			Transform t = fromGO.transform.GetChild(i);
			Transform tto = toGO.transform.Find(t.name);
			if(tto != null)
			{
				MergeChildren(t.gameObject, tto.gameObject);
			}
			else
			{
				t.parent = toGO.transform;
			}
		}
	}
	
	public static void DestroyAllChildren(this GameObject go)
	{
		go.transform.DestroyAllChildren(false);
	}
	
	public static void DestroyAllChildren(this GameObject go, bool immeadiate)
	{
		go.transform.DestroyAllChildren(immeadiate);
	}
	
	public static void DestroyAllChildren(this Transform transform, bool immeadiate)
	{
		// Deactivating each child before Destroy hides it at once, even though a deferred Destroy
		// removes the object only later in the frame.
		for(int i = transform.childCount - 1; i >= 0; i--)
		{
			Transform t = transform.GetChild(i);
			if(t == null)
			{
				continue;
			}
			transform.GetChild(i).gameObject.SetActive(false);
			if( immeadiate )
			{
				GameObject.DestroyImmediate(t.gameObject);
			}
			else
			{
				GameObject.Destroy(t.gameObject);
			}
		}
	}
	
	public static void RemoveAllChildren(this GameObject go)
	{
		go.transform.RemoveAllChildren();
	}
	
	public static void RemoveAllChildren(this Transform transform)
	{
		// The former local position and scale are reapplied after detaching, so with no parent
		// they become world values.
		for(int i = transform.childCount - 1; i >= 0; i--)
		{
			Transform t = transform.GetChild(i);
			Vector3 originalPos = t.localPosition;
			Vector3 originalScale = t.localScale;
			
			t.parent = null;
			t.localPosition = originalPos;
			t.localScale = originalScale;
		}
	}
	
	public static string GetFullPath(this GameObject go)
	{
		string path = go.name;
		// Builds a slash-separated path from the root down, such as Root/Panel/Button.
		while(go.transform.parent != null)
		{
			go = go.transform.parent.gameObject;
			path = go.name + "/" + path;
		}
		return path;
	}
	
	public static Rect GetScreenRect(this BoxCollider collider)
	{
		// Transform everything into world space
		
		Vector3 position = collider.transform.TransformPoint (collider.center);
		Vector3 size = collider.transform.lossyScale;
		
		// Transform the position into screen coordinates
		
		position = UICamera.currentCamera.WorldToScreenPoint( position );
		position.x -= 0.5f * collider.size.x;
		position.y -= 0.5f * collider.size.y;
		
		return new Rect( position.x, position.y, collider.size.x, collider.size.y );
	}
	
	/// <summary>
	/// Creates a prefab and attaches it as a child (if parent is supplied).
	/// Use when you need to fetch/move/modify the prefab after creating it
	/// </summary>
	public static T CreatePrefab<T>(string path, GameObject go) where T : Component
	{
		return CreatePrefab<T>(path, go.transform);
	}
	
	/// <summary>
	/// Creates a prefab and attaches it as a child (if parent is supplied).
	/// Use when you need to fetch/move/modify the prefab after creating it
	/// </summary>
	public static T CreatePrefab<T>(string path, Transform parent = null) where T : Component
	{
		
		T resultObj = null;
		// The cast requires the asset at path to be a GameObject. resultObj is null when the
		// instance has no T component, but the instance is still created and parented.
		var prefab = Resources.Load(path); 
		var go = (GameObject)GameObject.Instantiate(prefab); 
		resultObj = go.GetComponent<T>(); 
		
		if(parent != null)
		{
			AttachToParent(go,parent);
		}

		return resultObj;
	}
	
	/// <summary>
	/// Creates a prefab and attaches it as a child (if parent is supplied).
	/// Use when you need to fetch/move modify the prefab after creating it
	/// </summary>
	public static GameObject CreatePrefab(string path, Transform parent = null)
	{
		var prefab = Resources.Load(path); 
		var go = (GameObject)GameObject.Instantiate(prefab); 
		
		if(parent != null)
		{
			AttachToParent(go,parent);
		}
		
		return go;
	}
	
	public static void AttachToParent(this GameObject go, Transform parent)
	{
		AttachToParent(go.transform, parent);
	}
	
	public static void AttachToParent(this Transform trans, GameObject parent)
	{
		AttachToParent(trans, parent.transform);
	}
	
	public static void AttachToParent(this GameObject go, GameObject parent)
	{
		AttachToParent(go.transform, parent.transform);
	}
	
	public static void AttachToParent(this Transform trans, Transform parent)
	{
		// If the object is already under this parent, it returns early and leaves local position
		// and scale untouched.
		if(trans.parent == parent)
		{
			return;
		}

		Vector3 originalScale = trans.localScale;
		Vector3 originalPos = trans.localPosition;

		// Assigning parent keeps the world placement, so the saved local values are written back
		// to keep the same offset and scale relative to the new parent.
		trans.parent = parent;

		trans.localPosition = originalPos;
		trans.localScale = originalScale;
	}
}
