/*
 * Shows a chosen weapon and its mods as a preview model. Choosing a weapon or mod records one mod
 * id per category in currentWeaponData. BeginDownloads then clears the holder, shows a category
 * proxy and loads each bundle from the local AssetBundles folder through coroutines. Each loaded
 * bundle's handler stores its prefab. TryBuild builds the weapon and its mods only once the base
 * prefab and every selected category's prefab are present. CenterBounds then recentres the model
 * and scales it to the camera view, and the highlight methods write silhouette parameters into the
 * materials of four indexed mod renderers.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Twitch.DataContracts.GameServer;
using Twitch;
using System;


public partial class WeaponRenderPreview : MonoBehaviour {

	void Awake() {
		// Lower-casing the device version string makes the "opengl" match ignore case.
		isOpenGl = SystemInfo.graphicsDeviceVersion.ToLower().Contains ("opengl");
		weaponLayer = WeaponModelHolder.layer;
		originalRotation = WeaponModelHolder.transform.rotation;
		// This is half the visible height at the camera distance, |d|·tan(fov/2); for example d =
		// 2 and fov = 60 gives 2·tan(30°) ≈ 1.155, which CenterBounds divides by the weapon's
		// extents.
		cameraFOVMultiplier = Mathf.Abs (cameraDistance) * (float)Math.Tan (0.5f*cameraFOV*Mathf.Deg2Rad);
	}

	public void SetEnabled(bool enabled) {
		// Repeating the current state returns early, so the holder is not toggled and the model is
		// not rescaled again.
		if(this.enabled==enabled) {
			return;
		}
		this.enabled = enabled;
		WeaponModelHolder.SetActiveRecursively(enabled);

		// Passing false reuses cachedBounds from the last full centring and only recomputes the
		// scale.
		if(currentWeaponDef!=null) {
			CenterBounds(false);
		}
	}

    public void SetRenderTexture(RenderTexture renderTexture)
    {
		// Passing true remeasures the bounds of whatever is in the holder, not only the scale.
		SetEnabled (true);
		
		if(currentWeaponDef!=null) {
			CenterBounds(true);
		}
	}

	public void ResetCamera() {
		// Restores the rotation captured in Awake and resets the mouse-tracking fields.
		WeaponModelHolder.transform.rotation = originalRotation;
		mouseThrowSpeed = -.5f;
		mousePressedAt = -1f;
		mouseMovedAfterPress = 0f;
	}

	bool isOpenGl;

    public void SetWeaponRender(WeaponDefinition weaponDefinition, int width, int height)
    {
		screenWidth = width;
		screenHeight = height;
		
		// Removes the previous instance immediately, before currentWeaponDef is replaced.
		DestroyImmediate (weaponInstance);
		// Previews belong to the previous weapon, so they are dropped along with it.
		previewedMods.Clear();
		currentWeaponDef = weaponDefinition;
		currentWeaponData = new PlayerWeaponData ();
		
		currentWeaponData.WeaponID = weaponDefinition.Id;

		// Only mods flagged IncludeWithWeapon that also have a bundle become defaults; if two
		// share a category, the later one in enumeration order wins.
		List<WeaponModDefinition> defaultModList = currentWeaponDef.Mods.Values.Where(o => o.IncludeWithWeapon == true).ToList();
		foreach (WeaponModDefinition modRef in defaultModList) {
			if(!String.IsNullOrEmpty (modRef.Bundle)) {
				currentWeaponData.Mods[modRef.ModCategory] = modRef.Id;
			}
		}

		BeginDownloads ();
	}

	public void PreviewMod(MarketplaceItemDefinition gameItemDef) {
		// Items are looked up by their Id in the current weapon's mod table, so items for other
		// weapons are ignored.
		if (!currentWeaponDef.Mods.ContainsKey (gameItemDef.Id)) {
			return;
		}
		
		WeaponModDefinition modDef = currentWeaponDef.Mods [gameItemDef.Id];
		if (String.IsNullOrEmpty (modDef.Bundle)) {
			return;
		}

		// Writing to both maps lets IsPreviewingPart tell a previewed mod from a default or
		// attached one.
		currentWeaponData.Mods [modDef.ModCategory] = modDef.Id;
		previewedMods [modDef.ModCategory] = modDef.Id;
		BeginDownloads ();
	}

	public void AttachMod(WeaponModCategory modCat, WeaponModDefinition modDef) {
		// Clears the category from both maps first, so a null or bundle-less modDef leaves the
		// category empty.
		if (previewedMods.ContainsKey (modCat)) {
			previewedMods.Remove(modCat);
		}

		if (currentWeaponData.Mods.ContainsKey (modCat)) {
			currentWeaponData.Mods.Remove (modCat);
		}

		if (modDef != null && !string.IsNullOrEmpty (modDef.Bundle)) {
			// The new id is stored under modDef.ModCategory, not under modCat.
			currentWeaponData.Mods[modDef.ModCategory] = modDef.Id;
		}

		BeginDownloads ();
	}

	void BeginDownloads() {
		// Clear wipes the holder and prefab state, then the proxy is shown so the holder has a
		// model while bundles load.
		Clear ();

		AddProxy ();
		isLoadingAsset = true;
		// This counter is local to the call and shared by every closure; with two mods it reaches
		// 3, and isLoadingAsset turns false when it drops to zero or below.
		int waitingForAssets = 0;
		
		Action<AssetReference> OnLoadCallback = (AssetReference a) => {
			waitingForAssets--;
			if(waitingForAssets<=0) {
				isLoadingAsset = false;
			}
		};
		

		foreach(string weaponModId in currentWeaponData.Mods.Values) {
			waitingForAssets++;
			WeaponModDefinition modDef = currentWeaponDef.Mods[weaponModId];
			// In a combined delegate the handler runs before OnLoadCallback, so the prefab is
			// stored before the counter drops.
			LoadAsset(modDef.Bundle, HandleWeaponModLoaded+OnLoadCallback);
		}

		waitingForAssets++;
		// The base bundle is requested after all the mod bundles.
		LoadAsset(currentWeaponDef.BaseBundle, HandleWeaponLoaded+OnLoadCallback);

	}

	#region asset loading
    void LoadAsset(string asset, System.Action<AssetReference> OnLoaded) {
		if(loadedAssets==null) {
			loadedAssets = new Dictionary<string, AssetReference>();
		}

		// A cached bundle invokes the callback synchronously, with no download and no coroutine.
		if(loadedAssets.ContainsKey(asset)) {
			OnLoaded(loadedAssets[asset]);
			return;
		}

		// The ".unity3d" suffix is added here, and GetSubFolder picks the folder from this full
		// file name.
		LoadAssetFile(asset + ".unity3d",
		              delegate(string s, WWW www) {

						AssetBundle asb = www.assetBundle;
						GameObject go;
						// Skin bundles load their first listed asset; every other bundle loads the
						// prefab named after the bundle.
						if (asset.Contains("_skin_")) {
							string[] names = www.assetBundle.GetAllAssetNames();

							go = (GameObject) www.assetBundle.LoadAsset(names[0], typeof(GameObject));
						}
						else {
							go = (GameObject) www.assetBundle.LoadAsset(asset + ".prefab", typeof(GameObject));
						}
		                AssetReference a = new AssetReference(asset, go);
		                // The cache is keyed by bundle name, so later requests for the same name
		                // take the synchronous path above.
		                loadedAssets[asset] = a;
		                OnLoaded.Invoke(a);
		            },
		              delegate(string s, float f, WWW www) { },
		              delegate() {
		                // On failure only OnError runs; the OnLoaded delegate and its counter
		                // callback are not invoked.
		                OnError();
		            }
		    );
	}
	#endregion

	void LoadAssets(List<string> assetPaths, System.Action<List<GameObject>> OnGameObjects) {
		// OnGameObjects fires once, when the last of the requests finishes, with objects in
		// completion order; an empty list produces no call.
		int requests = assetPaths.Count;
		List<GameObject> gameObjects = new List<GameObject>();

		Action<AssetBundle> parseBundle = (AssetBundle bundle) => {
			gameObjects.AddRange(bundle.LoadAllAssets<GameObject>());
			requests--;
			if(requests<=0) {
				OnGameObjects(gameObjects);
			}
		};

		for(int i=0; i<assetPaths.Count; i++) {
			LoadAssetFile(assetPaths[i], (s, www)=> { parseBundle(www.assetBundle); }, (s, f, www)=> { OnProgress(s, f, www); }, ()=> { OnError(); });
		}
	}

	void OnProgress (string s, float f, WWW www) {
	}

	void OnError () {
		Debug.Log("Error!");
	}

	public WWW LoadAssetFile(string assetFileName, System.Action<string, WWW> onLoadedCallback, System.Action<string, float, WWW> onProgressCallback, System.Action onErrorCallback)
	{
		string directory = "file://" + Application.dataPath.Replace("/Assets", string.Empty) + "/AssetBundles/";
		string url = directory + GetSubFolder(assetFileName) + assetFileName;
		if (!string.IsNullOrEmpty(url))
		{
			return StartDownload(new WWW(url), assetFileName, onLoadedCallback, onProgressCallback, onErrorCallback);
		}
		return null;
	}
	
	WWW StartDownload(WWW www, string assetFileName, System.Action<string, WWW> onLoadedCallback, System.Action<string, float, WWW> onProgressCallback, System.Action onErrorCallback)
	{
		StartCoroutine(WaitForWWW (www, assetFileName, onLoadedCallback, onProgressCallback, onErrorCallback));
		return www;
	}
	
	public IEnumerator WaitForWWW(WWW waitingWWW, string assetFileName, System.Action<string, WWW> onLoadedCallback, System.Action<string, float, WWW> onProgressCallback, System.Action onErrorCallback)
	{
		// Polls once per frame and reports progress until the request finishes.
		while (!waitingWWW.isDone)
		{
			if (onProgressCallback != null)
			{
				onProgressCallback(assetFileName, waitingWWW.progress, waitingWWW);
			}
			yield return new WaitForEndOfFrame();
		}
		// An error is logged and passed to the error callback, and the coroutine stops before the
		// loaded callback.
		if (waitingWWW.error != null)
		{
			Debug.LogError("Asset download failed: "+assetFileName+Environment.NewLine+WWWUtilities.GetWWWDetails(waitingWWW));
			Debug.LogError(waitingWWW.error);

			if (onErrorCallback != null)
			{
				onErrorCallback();
			}
			yield break;
		}
		// The loaded callback runs only when the download completed without an error.
		if (onLoadedCallback != null)
		{
			onLoadedCallback(assetFileName, waitingWWW);
		}
		yield break;
	}

	static string GetSubFolder(string assetFileName) {
		// Matching runs on the lower-cased name, and order decides overlaps: "att_x_skin_y" goes
		// to WeaponAttachments/, "wp_x_skin_y" to WeaponSkins/, and any unmatched name falls
		// through to Levels/.
		assetFileName = assetFileName.ToLower();

		if(assetFileName.StartsWith("att_")) {
			return "WeaponAttachments/";
		}

		if(assetFileName.Contains("_skin_")) {
			return "WeaponSkins/";
		}

		if(assetFileName.StartsWith ("wp_")) {
			return "BaseWeapons/";
		}

		if(assetFileName.StartsWith ("head-")) {
			return "BodyParts/Head/";
		}

		if(assetFileName.StartsWith ("arm-")) {
			return "BodyParts/Arm/";
		}

		if(assetFileName.StartsWith ("chest-")) {
			return "BodyParts/Chest/";
		}

		if(assetFileName.StartsWith ("hand-")) {
			return "BodyParts/Hand/";
		}

		if(assetFileName.StartsWith ("leg-")) {
			return "BodyParts/Leg/";
		}

		if(assetFileName.StartsWith ("pwn-")) {
			return "Pwns/";
		}

		if(assetFileName.StartsWith ("locsoundpack-")) {
			return "SoundPacks/";
		}

		if(assetFileName=="resources.unity3d") {
			return "WebPlayer/";
		}

		return "Levels/";
	}

	void Clear() {
		CleanUpModelHolder ();
		highlightedPartIndex = -1;
		// Four slots, matching the indices that ModCategoryToIndex returns.
		modRenderers = new Renderer[4];
		weaponModPrefabs.Clear ();
		weaponPrefab = null;
		weaponInstance = null;
	}

	void AddProxy() {
		// Any category not listed below keeps the melee proxy.
		string proxyName = "Proxy_Melee";
		switch (currentWeaponDef.Category) {
			case WeaponCategory.AR:
				proxyName = "Proxy_AR";
				break;

			case WeaponCategory.GRENADE:
				proxyName = "Proxy_Grenade";
				break;

			case WeaponCategory.Pistol:
				proxyName = "Proxy_Pistol";
				break;
			
			case WeaponCategory.Shotgun:
				proxyName = "Proxy_Shotgun";
				break;
			
			case WeaponCategory.Smg:
				proxyName = "Proxy_SMG";
				break;
			
			case WeaponCategory.Sniper:
				proxyName = "Proxy_Sniper";
				break;
			
			case WeaponCategory.SUPER:
				proxyName = "Proxy_Super";
				break;
		}


		// The proxy becomes weaponInstance so CenterBounds can place it; CreateWeapon later clears
		// the holder and replaces it.
		weaponInstance = (GameObject)Instantiate (ResourceBundle.Load ("Proxies/"+proxyName));
		weaponInstance.name = "Proxy-"+currentWeaponDef.Category;
		GameObjectUtilities.SetLayerRecursively (weaponInstance, weaponLayer);
		weaponInstance.transform.parent = WeaponModelHolder.transform;

		SkinnedMeshRenderer skinnedMeshRenderer = weaponInstance.GetComponentInChildren<SkinnedMeshRenderer> (true);
		MeshRenderer meshRenderer = weaponInstance.GetComponentInChildren<MeshRenderer> (true);
		
		if (skinnedMeshRenderer != null && !skinnedMeshRenderers.Contains(skinnedMeshRenderer)) {
			skinnedMeshRenderers.Add (skinnedMeshRenderer);
		} else if(!meshRenderers.Contains (meshRenderer)){
			meshRenderers.Add (meshRenderer);
		}

		CenterBounds (true);
	}

	#region build weapon

	void HandleWeaponLoaded (AssetReference assetReference) {
		// A callback whose bundle no longer matches the current weapon's base bundle is ignored.
		if(assetReference.BundleName != currentWeaponDef.BaseBundle) {
			return;
		}
		weaponPrefab = assetReference.Prefab;
		TryBuild ();
	}

	void HandleWeaponModLoaded (AssetReference assetReference) {
		bool isRequiredPart = false;
		// One bundle can satisfy several categories, so every matching category gets the prefab.
		foreach(KeyValuePair<WeaponModCategory, string> pair in currentWeaponData.Mods) {
			WeaponModDefinition modDef = currentWeaponDef.Mods[pair.Value];
			if(modDef.Bundle == assetReference.BundleName) {
				isRequiredPart = true;
				weaponModPrefabs[pair.Key ] = assetReference.Prefab;
			}
		}

		if (isRequiredPart ) {
			TryBuild();
		}
	}

	void TryBuild () {
		// Building waits until the base prefab and a prefab for every selected category are
		// present; weaponModPrefabs is emptied in Clear, so only loads since the last
		// BeginDownloads count.
		bool hasLoadedRequiredAssests = weaponPrefab!=null;
		WeaponModCategory[] modCats = currentWeaponData.Mods.Keys.ToArray();
		for(int i=0; i<modCats.Length && hasLoadedRequiredAssests; i++) {

			WeaponModCategory cat = modCats[i];
			if(!weaponModPrefabs.ContainsKey (cat)) {
				hasLoadedRequiredAssests = false;
			} 
		}

		if (hasLoadedRequiredAssests) {
			// The weapon is created first because mods attach to points inside it, and centring
			// runs after all mods so the bounds include them.
			CreateWeapon ();
			for(int i=0; i<modCats.Length; i++) {
				CreateMod (modCats[i]);
			}

			CenterBounds (true);
			// Reapplies any highlight set since Clear reset the index to -1.
			SetHighlightedPart(highlightedPartIndex);
		}
	} 
	#endregion

	void CenterBounds(bool newWeapon) {
		// With no tracked renderers the instance is only oriented and placed at the pivot, and the
		// scale is left unchanged.
		if(meshRenderers.Count==0 && skinnedMeshRenderers.Count==0) {
			weaponInstance.transform.localRotation = GetWeaponInstanceRotation(currentWeaponDef.Category);
			weaponInstance.transform.localPosition = Vector3.zero;
			return;
		}
		if(newWeapon) {
			// Resets the holder's scale and rotation so the bounds are measured unrotated at unit
			// scale, then restores the rotation; the scale is set again at the end.
			Quaternion tempRotation = WeaponModelHolder.transform.rotation;
			WeaponModelHolder.transform.localScale = Vector3.one;
			WeaponModelHolder.transform.rotation = Quaternion.identity;
			weaponInstance.transform.localRotation = GetWeaponInstanceRotation(currentWeaponDef.Category);
			weaponInstance.transform.localScale = Vector3.one;
			weaponInstance.transform.position = Vector3.zero;
			
			// A default Bounds is a zero-size box at the origin, so the encapsulated result always
			// contains the origin.
			Bounds weaponWorldBounds = new Bounds();	
			foreach (MeshRenderer mr in meshRenderers) {
				weaponWorldBounds.Encapsulate (mr.bounds);
			}
			
			foreach (SkinnedMeshRenderer smr in skinnedMeshRenderers) {
				weaponWorldBounds.Encapsulate (smr.bounds);
			}
			
			// Shifting by the negated centre lines the measured centre up with the holder's pivot.
			weaponInstance.transform.localPosition = -weaponWorldBounds.center;
			WeaponModelHolder.transform.rotation = tempRotation;

			cachedBounds = weaponWorldBounds;
		}


		// Weapon length is taken along z and height along y, with 0.8 and 0.7 margins. With width
		// equal to height, multiplier 1.155 and extents z 0.5 and y 0.2, xScalar is 1.848 and
		// yScalar 4.04, so the minimum, 1.848, fits both.
		float xScalar = cameraFOVMultiplier / cachedBounds.extents.z * (screenWidth / screenHeight) * 0.8f;
		float yScalar = cameraFOVMultiplier / cachedBounds.extents.y * 0.7f;
		float scalar = Math.Min (xScalar, yScalar);

		if (currentWeaponDef.Slot == WeaponSlots.Melee) {
			scalar *= .8f;
		}

		MathUtilities.SetLocalScale (WeaponModelHolder.transform, scalar, scalar, scalar);
	}

	Quaternion GetWeaponInstanceRotation(WeaponCategory cat) {
		switch (cat) {
		// Melee and grenade models are turned 90° about x; all others keep their prefab
		// orientation.
		case WeaponCategory.MELEE:
		case WeaponCategory.GRENADE:
			return Quaternion.Euler(new Vector3(90,0,0));
		
		default:
			return Quaternion.identity;
		}
	}

	float GetWeaponInstanceScalar(WeaponCategory cat) {
		switch (cat) {
		case WeaponCategory.Sniper:
			return .35f;
		
		case WeaponCategory.Pistol:
			return .2f;
			
		case WeaponCategory.GRENADE:
			return .1f;
			
		default:
			return .3f;
		}
	}

	Material[] GetMergedMaterials(Material[] mats) {
		Material[] outArr = new Material[mats.Length];
		for(int i=0; i<outArr.Length; i++) {
			// Materials whose shader name ends in "/Weapon" are replaced by a merge with the
			// silhouette material and tracked for destruction; others keep the original reference.
			if(mats[i] != null && mats[i].shader.name.EndsWith ("/Weapon")) {
				outArr[i] = GlobalResources.GetGlobalResources().Materials.WeaponWithSilhouette.MergeMaterial (mats[i]);
				MaterialsToDestroy.Add( outArr[i] );
			} else {
				outArr[i] = mats[i];
			}
		}
		return outArr;
	}
	
	private void OnDestroy(){
		// Destroying the holder takes the instances with it, and the merged materials are
		// destroyed separately.
		Destroy( WeaponModelHolder );
		this.weaponPrefab = null;
		weaponModPrefabs.Clear ();

		foreach(Material m in MaterialsToDestroy) {
			Destroy (m);
		}
	}
	
	private void CleanUpModelHolder(){
		
		// Merged materials are destroyed and the renderer lists cleared, so later bounds and
		// highlights see only renderers added afterward.
		foreach(Material m in MaterialsToDestroy) {
			Destroy (m);
		}
		MaterialsToDestroy.Clear ();
		
		WeaponModelHolder.DestroyAllChildren (true);
		skinnedMeshRenderers.Clear ();
		meshRenderers.Clear ();
	}

	
	void CreateWeapon() {
		CleanUpModelHolder ();

		weaponInstance = (GameObject)Instantiate (weaponPrefab);
		Animation anim = weaponInstance.GetComponentInChildren<Animation>();
		if(anim!=null) {
			// Removes the first Animation found under the new copy.
			Destroy (anim);
		}

		weaponInstance.transform.parent = WeaponModelHolder.transform;

		SkinnedMeshRenderer skinnedMeshRenderer = weaponInstance.GetComponentInChildren<SkinnedMeshRenderer> (true);
		MeshRenderer meshRenderer = weaponInstance.GetComponentInChildren<MeshRenderer> (true);

		// Only one renderer per instance is tracked, a skinned one if present, otherwise a mesh
		// renderer.
		if (skinnedMeshRenderer != null && !skinnedMeshRenderers.Contains(skinnedMeshRenderer)) {
			skinnedMeshRenderers.Add (skinnedMeshRenderer);
		} else  if(meshRenderer!=null && !meshRenderers.Contains (meshRenderer)){
			meshRenderers.Add (meshRenderer);
		}

		GameObjectUtilities.SetLayerRecursively (weaponInstance, weaponLayer);
		Renderer renderer = skinnedMeshRenderer != null ? (Renderer)skinnedMeshRenderer :  meshRenderer;
		if(renderer!=null) {
			renderer.sharedMaterials = GetMergedMaterials (renderer.sharedMaterials);
		}
		// A zero width and a clear colour start each part with no outline.
		ClearSilhouette (renderer);

		// Melee and grenade weapons return here and get no idle or menu animation.
		if (currentWeaponDef.Slot == WeaponSlots.Melee || currentWeaponDef.Slot == WeaponSlots.Grenade) {
			return;
		}

		SetWeaponAnimation ();

	}



	void CreateMod(WeaponModCategory cat) {
		// A skin is not instantiated: its MaterialHolder materials replace those of the weapon's
		// skinned renderer, and it takes no modRenderers slot.
		if(cat == WeaponModCategory.Skin) {
			Material[] mats = weaponModPrefabs[cat].GetComponent<MaterialHolder>().Materials;
			SkinnedMeshRenderer smr = weaponInstance.GetComponentInChildren<SkinnedMeshRenderer>();
			if(smr!=null) {
				smr.sharedMaterials = GetMergedMaterials (mats);
			}
			ClearSilhouette (smr);

			return;
		}

		GameObject modInstance = (GameObject)Instantiate (weaponModPrefabs[cat]);
		string attachPointName = WeaponFx.GetWeaponModAttachPointName(cat);
		// If the named attach point is missing, the mod goes on the weapon root and an error is
		// logged.
		Transform modAttachPoint = weaponInstance.transform.FindChildRecursive(attachPointName, 10);
		if(modAttachPoint==null) {
			Debug.LogError("Cannot find attach point: "+attachPointName+". Attaching mod to base weapon transform");
			modAttachPoint = weaponInstance.transform;
		}

		modInstance.transform.parent = modAttachPoint;
		// Zero rotation and position place the mod exactly in the attach point's frame.
		modInstance.transform.SetLocalRotationRecurively (Quaternion.identity);
		modInstance.transform.localPosition = Vector3.zero;
		modInstance.SetLayerRecursively (weaponLayer);

		SkinnedMeshRenderer skinnedMeshRenderer = modInstance.GetComponentInChildren<SkinnedMeshRenderer> (true);
		MeshRenderer meshRenderer = modInstance.GetComponentInChildren<MeshRenderer> (true);

		if (skinnedMeshRenderer != null && !skinnedMeshRenderers.Contains(skinnedMeshRenderer)) {
			skinnedMeshRenderers.Add (skinnedMeshRenderer);
		} else  if(meshRenderer!=null && !meshRenderers.Contains (meshRenderer)){
			meshRenderers.Add (meshRenderer);
		}

		Renderer renderer = skinnedMeshRenderer != null ? (Renderer)skinnedMeshRenderer :  meshRenderer;
		if(renderer!=null) {
			renderer.sharedMaterials = GetMergedMaterials (renderer.sharedMaterials);
		}

		int index = ModCategoryToIndex (cat);
		// Storing the renderer in its slot is how SetHighlightedPart finds it later.
		modRenderers [index] = renderer;
		ClearSilhouette (renderer);

	} 

	public void FixedUpdate() {
	}

	public void SetHighlightedPart(WeaponModCategory cat) {
		int index = ModCategoryToIndex (cat);
		SetHighlightedPart (index);
	}
	public void SetHighlightedPart(int rendererIndex) {
		// The old highlight is cleared first, so at most one part is outlined.
		if (highlightedPartIndex > -1) {
			ClearSilhouette(modRenderers[highlightedPartIndex]);
		}

		highlightedPartIndex = rendererIndex;
		// An index of -1 means no part is highlighted.
		if (highlightedPartIndex== -1) {
			return;
		} 
		Renderer rend = modRenderers[rendererIndex];
		SetSilhoutte (rend, HighlightColor, HighlightWidth);
	}

	void ClearSilhouette(Renderer renderer) {
		SetSilhoutte (renderer, Color.clear, 0f);
	}

	void SetSilhoutte(Renderer renderer, Color color, float width) {
				if (renderer == null) {
						return;	
				}

				Material[] mats = renderer.sharedMaterials;
				// Top and bottom colours are set to the same value; the values are written into
				// the renderer's shared materials.
				foreach (Material mat in mats) {
					mat.SetColor ("_SilhoutteTopColor", color);
					mat.SetColor ("_SilhoutteBottomColor", color);
					mat.SetFloat ("_SilhoutteWidth", width);
				}
	}

	public bool IsPreviewingPart(string id) {
		// A linear scan over the previewed ids, one per category.
		foreach(string previewedModId in previewedMods.Values) {
			if(previewedModId==id) {
				return true;
			}
		}
		return false;
	}

	public bool IsPreviewingAnyPart() {
		return previewedMods.Count>0;
	}

	int ModCategoryToIndex(WeaponModCategory cat) {
		// Barrel, Body, Clip and Tip map to slots 0–3; every other category maps to -1.
		switch (cat) {
		case WeaponModCategory.Barrel:
			return 0;
		
		case WeaponModCategory.Body:
			return 1;
			
		case WeaponModCategory.Clip:
			return 2;
			
		case WeaponModCategory.Tip:
			return 3;
			
		default:
			return -1;
		}
	}

	void SetWeaponAnimation () {
		Animation anim = weaponInstance.GetComponentInChildren<Animation>();
		if(anim!=null) {
			AnimationState sp_animIdle = null;
			AnimationState sp_animMenu = null;
			// A state with "menu" in its name (case-sensitive) wins over one with "idle"
			// (case-insensitive); among several matches, the last one enumerated is kept.
			foreach (AnimationState state in anim) {
				if(state.name.Contains ("menu")) {
					sp_animMenu = state;
				} else if(state.name.ToLower().Contains ("idle")) {
					sp_animIdle = state;
				}
			}
			if(sp_animMenu != null) {
				sp_animMenu.wrapMode = WrapMode.Loop;
				anim.Play (sp_animMenu.name);
			} else if(sp_animIdle != null) {
				sp_animIdle.wrapMode = WrapMode.Loop;
				anim.Play (sp_animIdle.name);
			} else {
				// With neither kind of state present, playback is stopped.
				anim.Stop();
			}
		}
	}


	public void MousePress(GameObject go, bool pressed) {
		if(pressed) {
			// Only a press records anything: the time and a reset movement total; a release is
			// ignored.
			mousePressedAt = Time.time;
			mouseMovedAfterPress = 0;
		}
	}
}
