/*
 * Shows a low-detail proxy and later replaces it with a loaded bundle. AddProxy parents the proxy
 * under this wrapper, Load requests the bundle, and on completion the prefab is instantiated, the
 * wrapper's current children are destroyed and the prefab's children are moved in. LoFiProxies is
 * a static map from bundle id to proxy prefab name, shared by every instance. Ids not in the map
 * get "Proxy_Cube". Load progress is forwarded to the overridable OnLazyLoadProgress.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class LazyLoader : MonoBehaviour
{
	static LazyLoader()
	{
		LoFiProxies = new Dictionary<string, string>();
	}
	
	public virtual void AddProxy()
	{
		string proxyPrefab = "Proxy_Cube";
		// The mapped proxy is picked only if BundleId was already set, by Load or otherwise,
		// before AddProxy runs.
		if (LoFiProxies.ContainsKey(BundleId))
		{
			proxyPrefab = LoFiProxies[BundleId];
		}
		
		GameObject proxyInstance =
			(GameObject) Instantiate(ResourceBundle.Load("Proxies/" + proxyPrefab));
		proxyInstance.name = "LoFi";
		proxyInstance.transform.position = transform.position;
		proxyInstance.transform.rotation = transform.rotation;
		proxyInstance.transform.localScale = transform.lossyScale;
		// The pose is copied in world space first; assigning parent keeps the world pose, so the
		// proxy sits exactly over the wrapper.
		proxyInstance.transform.parent = transform;
	}
	
	public void Load(string bundleId)
	{
		BundleId = bundleId;
		AssetManager.LoadBundleIntoMemory(bundleId, true, 1, HandleLoadProgress, OnLazyLoadComplete);
	}
	
	private void HandleLoadProgress(ProgressState bundleState, float progress)
	{
		OnLazyLoadProgress(BundleId, progress);
	}
	
	public virtual void OnLazyLoadProgress(string bundleId, float percent)
	{
		
	}
	
	public virtual void OnLazyLoadComplete(AssetReference assetReference)
	{
		GameObject newPrefab = assetReference.Prefab;
		
		GameObject go = Instantiate(newPrefab);
		go.name = go.name + "TEMP";
		go.transform.position = transform.position;
		go.transform.rotation = transform.rotation;
		go.transform.localScale = transform.lossyScale;
		
		// destroy all children of this wrapper, which should be the proxy
		for (int i = transform.childCount - 1; i >= 0; i--)
		{
			// Walking from the last index down keeps the remaining indices valid, since
			// DestroyImmediate removes each child at once.
			Transform child = transform.GetChild(i);
			DestroyImmediate(child.gameObject);
		}
		
		// move all the children of the new prefab out into the wrapper
		for (int i = go.transform.childCount - 1; i >= 0; i--)
		{
			// Reparenting removes the child from go, so this loop also counts down to avoid
			// skipping children.
			Transform child = go.transform.GetChild(i);
			child.parent = transform;
		}
	}

	
}
