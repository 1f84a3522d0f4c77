/*
 * Shows a rotatable 3D preview of a weapon and its mods. `SetWeapon`, `PreviewMod` and `AttachMod`
 * fill `currentWeaponData.Mods` with one mod id per category, and `BeginDownloads` then clears the
 * holder, shows a category proxy and requests the base and mod bundles. The load callbacks store
 * prefabs, and `TryBuild` builds only once the base prefab and a prefab for every category are
 * present. The build instantiates the pieces, merges silhouette materials, then lets
 * `CenterBounds` fit the model to the camera. `FixedUpdate` turns the holder from mouse drags with
 * decaying throw inertia, and highlighting writes silhouette shader values into the mod renderers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class WeaponPreview : MonoBehaviour
{
    private void Awake()
    {
        isOpenGl = SystemInfo.graphicsDeviceVersion.ToLower().Contains("opengl");
        weaponLayer = WeaponModelHolder.layer;
        originalRotation = WeaponModelHolder.transform.rotation;
        // Half the view height at the camera distance: distance × tan(fov/2); for example,
        // distance 2 and fov 60 give 2 × 0.577 ≈ 1.155, which `CenterBounds` divides by model
        // extents.
        cameraFOVMultiplier = Mathf.Abs(cameraDistance) * (float) System.Math.Tan(0.5f * cameraFOV * Mathf.Deg2Rad);
    }

    public void SetEnabled(bool enabled)
    {
        // A repeated call with the same value changes nothing, so activation and re-fitting happen
        // only on a real change.
        if (base.enabled == enabled)
        {
            return;
        }

        base.enabled = enabled;
        WeaponModelHolder.SetActiveRecursively(enabled);

        if (currentWeaponDef != null)
        {
            // Passing false reuses `cachedBounds` and only recomputes the scale.
            CenterBounds(false);
        }
    }

    public void SetRenderTexture(RenderTexture renderTexture)
    {
        SetEnabled(true);

        if (currentWeaponDef != null)
        {
            // Unlike `SetEnabled`, this re-measures the model bounds as well as the scale.
            CenterBounds(true);
        }
    }

    public void ResetCamera()
    {
        WeaponModelHolder.transform.rotation = originalRotation;

        // A reset leaves a slow spin that `FixedUpdate` decays by 0.98 per step; it reaches the
        // 0.002 cutoff after about 273 steps.
        mouseThrowSpeed = -0.5f;
        // Any value that is not positive means no drag is in progress.
        mousePressedAt = -1;
        mouseMovedAfterPress = 0;
    }

    public void SetWeapon(WeaponDefinition weaponDefinition)
    {
        SetWeapon(weaponDefinition, true);
    }

    public void SetWeapon(WeaponDefinition weaponDefinition, bool resetCam)
    {
        // Rotation is reset only when switching to a different weapon id, so reloading the same
        // weapon keeps the current view.
        if (currentWeaponDef == null || currentWeaponDef.Id != weaponDefinition.Id)
        {
            ResetCamera();
        }

        previewedMods.Clear();

        currentWeaponDef = weaponDefinition;

        currentWeaponData = new PlayerWeaponData();
        currentWeaponData.WeaponID = weaponDefinition.Id;

        // An owned weapon shows its attached mods; otherwise the definition's mods flagged
        // `IncludeWithWeapon` are used.
        Weapon ownedWeapon = ProfileManager.Profile.Weapons.GetOwnedWeapon(weaponDefinition.Id);

        if (ownedWeapon != null)
        {
            foreach (string modId in ownedWeapon.AttachedMods.Values)
            {
                WeaponModDefinition modDef = null;

                if (!weaponDefinition.Mods.TryGetValue(modId, out modDef))
                {
                    Debug.LogWarning("WeaponPreview::SetWeapon() - No corresponding WeaponModDefinition for modId: " + modId);
                    continue;
                }

                // Mods without a bundle have nothing to load and are left out; because there is
                // one slot per category, a later mod overwrites an earlier one in the same
                // category.
                if (!string.IsNullOrEmpty(modDef.Bundle))
                {
                    currentWeaponData.Mods[modDef.ModCategory] = modDef.Id;
                }
            }
        }
        else
        {
            List<WeaponModDefinition> defaultMods = currentWeaponDef.Mods.Values.Where(o => o.IncludeWithWeapon == true).ToList();

            foreach (WeaponModDefinition defaultMod in defaultMods)
            {
                if (!string.IsNullOrEmpty(defaultMod.Bundle))
                {
                    currentWeaponData.Mods[defaultMod.ModCategory] = defaultMod.Id;
                }
            }
        }

        BeginDownloads();
    }

    public void RemovePreviews()
    {
        // Re-running with the same definition clears `previewedMods` and rebuilds mods from the
        // profile, without resetting the camera.
        SetWeapon(currentWeaponDef, false);
    }

    public void PreviewMod(MarketplaceItemDefinition gameItemDef)
    {
        // Marketplace items match mods by id; items that are not mods of this weapon are ignored.
        if (!currentWeaponDef.Mods.ContainsKey(gameItemDef.Id))
        {
            return;
        }

        WeaponModDefinition modDef = currentWeaponDef.Mods[gameItemDef.Id];

        if (string.IsNullOrEmpty(modDef.Bundle))
        {
            return;
        }

        currentWeaponData.Mods[modDef.ModCategory] = modDef.Id;
        // Recorded separately so `IsPreviewingPart` can tell previewed parts from attached ones.
        previewedMods[modDef.ModCategory] = modDef.Id;

        BeginDownloads();
    }

    public void AttachMod(WeaponModCategory modCat, WeaponModDefinition modDef)
    {
        if (previewedMods.ContainsKey(modCat))
        {
            // Attaching ends any preview in that category, and a null or bundle-less `modDef`
            // leaves the category empty.
            previewedMods.Remove(modCat);
        }

        if (currentWeaponData.Mods.ContainsKey(modCat))
        {
            currentWeaponData.Mods.Remove(modCat);
        }

        if (modDef != null && !string.IsNullOrEmpty(modDef.Bundle))
        {
            // Stored under the definition's own category, not under `modCat`.
            currentWeaponData.Mods[modDef.ModCategory] = modDef.Id;
        }

        BeginDownloads();
    }

    private void BeginDownloads()
    {
        // The holder is emptied first, so the proxy stands in until the real bundles arrive.
        Clear();

        AddProxy();

        foreach (string id in currentWeaponData.Mods.Values)
        {
            WeaponModDefinition weaponModDef = currentWeaponDef.Mods[id];
            // One request per mod; callbacks can arrive in any order, and `TryBuild` waits for all
            // of them.
            AssetManager.LoadBundleIntoMemory(weaponModDef.Bundle, true, 1, null, HandleWeaponModLoaded);
        }

        AssetManager.LoadBundleIntoMemory(currentWeaponDef.BaseBundle, true, 1, null, HandleWeaponLoaded);
    }

    private void Clear()
    {
        CleanUpModelHolder();
        highlightedPartIndex = -1;
        // Four slots, matching the indices 0 to 3 from `ModCategoryToIndex`.
        modRenderers = new Renderer[4];
        weaponModPrefabs.Clear();
        weaponPrefab = null;
        weaponInstance = null;
    }

    private void AddProxy()
    {
        // Categories not listed below, such as `MELEE`, use the melee proxy.
        string proxyAssetName = "Proxy_Melee";

        switch (currentWeaponDef.Category)
        {
            case WeaponCategory.AR:
                proxyAssetName = "Proxy_AR";
                break;
            case WeaponCategory.GRENADE:
                proxyAssetName = "Proxy_Grenade";
                break;
            case WeaponCategory.Pistol:
                proxyAssetName = "Proxy_Pistol";
                break;
            case WeaponCategory.Shotgun:
                proxyAssetName = "Proxy_Shotgun";
                break;
            case WeaponCategory.Smg:
                proxyAssetName = "Proxy_SMG";
                break;
            case WeaponCategory.Sniper:
                proxyAssetName = "Proxy_Sniper";
                break;
            case WeaponCategory.SUPER:
                proxyAssetName = "Proxy_Super";
                break;
        }

        weaponInstance = (GameObject) Instantiate(ResourceBundle.Load("Proxies/" + proxyAssetName));
        weaponInstance.name = "Proxy-" + currentWeaponDef.Category;
        weaponInstance.SetLayerRecursively(weaponLayer);
        weaponInstance.transform.parent = WeaponModelHolder.transform;

        SkinnedMeshRenderer skinnedMeshRenderer = weaponInstance.GetComponentInChildren<SkinnedMeshRenderer>(true);
        MeshRenderer meshRenderer = weaponInstance.GetComponentInChildren<MeshRenderer>(true);

        // Only one renderer is tracked per object, and a skinned renderer takes priority over a
        // mesh renderer.
        if (skinnedMeshRenderer != null && !skinnedMeshRenderers.Contains(skinnedMeshRenderer))
        {
            skinnedMeshRenderers.Add(skinnedMeshRenderer);
        }
        else if (!meshRenderers.Contains(meshRenderer))
        {
            meshRenderers.Add(meshRenderer);
        }

        // The proxy sets `cachedBounds` and the scale, so it is framed like a real weapon.
        CenterBounds(true);
    }

    private void HandleWeaponLoaded(AssetReference assetReference)
    {
        // Ignores bundles that are not the current weapon's base, such as a late load left over
        // from a previous weapon.
        if (assetReference.BundleName != currentWeaponDef.BaseBundle)
        {
            return;
        }

        weaponPrefab = assetReference.Prefab;
        TryBuild();
    }

    private void HandleWeaponModLoaded(AssetReference assetReference)
    {
        bool proceed = false;

        // One bundle can serve several categories, and every category whose mod uses it receives
        // the prefab.
        foreach (KeyValuePair<WeaponModCategory, string> pair in currentWeaponData.Mods)
        {
            WeaponModDefinition weaponModDef = currentWeaponDef.Mods[pair.Value];

            if (weaponModDef.Bundle == assetReference.BundleName)
            {
                proceed = true;
                weaponModPrefabs[pair.Key] = assetReference.Prefab;
            }
        }

        if (proceed)
        {
            TryBuild();
        }
    }

    private void TryBuild()
    {
        // Building needs the base prefab plus a loaded prefab for every category in the current
        // mods.
        bool proceed = weaponPrefab != null;
        WeaponModCategory[] keys = currentWeaponData.Mods.Keys.ToArray();

        for (int i = 0; i < keys.Length && proceed; i++)
        {
            WeaponModCategory key = keys[i];
            if (!weaponModPrefabs.ContainsKey(key))
            {
                proceed = false;
            }
        }

        if (proceed)
        {
            // `CreateWeapon` empties the holder, which removes the proxy before the mods are
            // attached.
            CreateWeapon();

            for (int i = 0; i < keys.Length; i++)
            {
                CreateMod(keys[i]);
            }

            CenterBounds(true);
            // Reapplies any highlight chosen since the last `Clear`; with index -1 this does
            // nothing.
            SetHighlightedPart(highlightedPartIndex);
        }
    }

    private void CenterBounds(bool newWeapon)
    {
        // With no renderers, only the orientation and position are reset, and the scale is left as
        // it was.
        if (meshRenderers.Count == 0 && skinnedMeshRenderers.Count == 0)
        {
            weaponInstance.transform.localRotation = GetWeaponInstanceRotation(currentWeaponDef.Category);
            weaponInstance.transform.localPosition = Vector3.zero;
            return;
        }

        if (newWeapon)
        {
            // Bounds are measured with the holder at unit scale and identity rotation and the
            // instance at the origin. The instance is then offset by minus the centre so the model
            // rotates about its middle, and the saved rotation is restored.
            Quaternion oldRotation = WeaponModelHolder.transform.rotation;

            WeaponModelHolder.transform.localScale = Vector3.one;
            WeaponModelHolder.transform.rotation = Quaternion.identity;

            weaponInstance.transform.localRotation = GetWeaponInstanceRotation(currentWeaponDef.Category);
            weaponInstance.transform.localScale = Vector3.one;
            weaponInstance.transform.position = Vector3.zero;

            // A default `Bounds` sits at the origin with zero size, so the result always includes
            // the origin.
            Bounds weaponBounds = new Bounds();

            foreach (MeshRenderer meshRenderer in meshRenderers)
            {
                weaponBounds.Encapsulate(meshRenderer.bounds);
            }

            foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
            {
                weaponBounds.Encapsulate(skinnedMeshRenderer.bounds);
            }

            weaponInstance.transform.localPosition = -weaponBounds.center;
            WeaponModelHolder.transform.rotation = oldRotation;

            cachedBounds = weaponBounds;
        }

        // calc the scale we need to fit z extents to the weaponholder size
        float scaleZ = cameraFOVMultiplier / cachedBounds.extents.z * (Screen.width / Screen.height) * 0.8f; //reduced so that it fits in the thing better.

        // depending on image ratio the viewport will be forced to scale the image to size
        // and clip other part of the image
        // do the similar to fit in the y extents but to the camera extents
        float scaleY = cameraFOVMultiplier / cachedBounds.extents.y * 0.70f; //reduced so that it fits in the thing better.

        // pick the smaller of the two caculcated scale
        float newScale = (float) System.Math.Min(scaleZ, scaleY);

        // The `Passive1` slot shrinks a further 20%; for example, 0.924 becomes about 0.739.
        if (currentWeaponDef.Slot == WeaponSlots.Passive1) //check if we're a grenade
        {
            newScale = newScale * 0.80f;
        }

        // The scale is the smaller of the depth fit and the height fit. `Screen.width /
        // Screen.height` is integer division, so 1920×1080 gives 1. With a multiplier of 1.155 and
        // extents z = 1 and y = 0.5, scaleZ = 1.155 × 1 × 0.8 = 0.924 and scaleY = 2.31 × 0.7 =
        // 1.617, so the scale is 0.924.
        MathUtilities.SetLocalScale(WeaponModelHolder.transform, newScale, newScale, newScale);
    }

    private Quaternion GetWeaponInstanceRotation(WeaponCategory cat)
    {
        switch (cat)
        {
            case WeaponCategory.GRENADE:
            case WeaponCategory.MELEE:
                // Grenades and melee weapons are tipped 90° about X; all other categories keep
                // their prefab orientation.
                return Quaternion.Euler(new Vector3(90, 0, 0));
            default:
                return Quaternion.identity;
        }
    }

    //This appears to be unused
    private float GetWeaponInstanceScalar(WeaponCategory cat)
    {
        switch (cat)
        {
            case WeaponCategory.Sniper:
                return 0.35f;
            case WeaponCategory.Pistol:
                return 0.2f;
            case WeaponCategory.GRENADE: //grenades need to be specially set now in CenterBounds()
                return 0.1f;
            default:
                return 0.3f;
        }
    }

    private Material[] GetMergedMaterials(Material[] mats)
    {
        Material[] newMaterials = new Material[mats.Length];

        for (int i = 0; i < newMaterials.Length; i++)
        {
            // Only materials whose shader name ends in "/Weapon" are merged with the global
            // silhouette material. The merged copies are tracked for destruction, while other
            // entries, including nulls, pass through unchanged.
            if (mats[i] != null && mats[i].shader.name.EndsWith("/Weapon"))
            {
                newMaterials[i] = MaterialUtilities.MergeMaterial(GlobalResources.GetGlobalResources().Materials.WeaponWithSilhouette, mats[i]);
                MaterialsToDestroy.Add(newMaterials[i]);
            }
            else
            {
                newMaterials[i] = mats[i];
            }
        }

        return newMaterials;
    }

    private void OnDestroy()
    {
        // Merged materials belong to no GameObject, so they are destroyed separately from the
        // holder.
        Destroy(WeaponModelHolder);
        weaponPrefab = null;

        weaponModPrefabs.Clear();

        foreach (Material material in MaterialsToDestroy)
        {
            Destroy(material);
        }
    }

    private void CleanUpModelHolder()
    {
        foreach (Material material in MaterialsToDestroy)
        {
            Destroy(material);
        }

        // The list is cleared after destruction so the next build starts tracking from empty.
        MaterialsToDestroy.Clear();

        WeaponModelHolder.DestroyAllChildren(true);
        skinnedMeshRenderers.Clear();
        // Emptied so the next `CenterBounds` measures only newly added renderers.
        meshRenderers.Clear();
    }

    private void CreateWeapon()
    {
        // Removes the proxy and any earlier build before the real model is instantiated.
        CleanUpModelHolder();

        weaponInstance = (GameObject) Instantiate(weaponPrefab);

        Animation anim = weaponInstance.GetComponentInChildren<Animation>();

        if (anim != null)
        {
            Destroy(anim);
        }

        weaponInstance.transform.parent = WeaponModelHolder.transform;

        SkinnedMeshRenderer skinnedMeshRenderer = weaponInstance.GetComponentInChildren<SkinnedMeshRenderer>(true);
        MeshRenderer meshRenderer = weaponInstance.GetComponentInChildren<MeshRenderer>(true);

        if (skinnedMeshRenderer != null && !skinnedMeshRenderers.Contains(skinnedMeshRenderer))
        {
            skinnedMeshRenderers.Add(skinnedMeshRenderer);
        }
        else if (meshRenderer != null && !meshRenderers.Contains(meshRenderer))
        {
            meshRenderers.Add(meshRenderer);
        }

        weaponInstance.SetLayerRecursively(weaponLayer);

        Renderer activeRenderer = (skinnedMeshRenderer != null) ? (Renderer) skinnedMeshRenderer : meshRenderer;

        if (activeRenderer != null)
        {
            // Assigning `sharedMaterials` replaces the array on this renderer only, putting the
            // merged copies on this instance.
            activeRenderer.sharedMaterials = GetMergedMaterials(activeRenderer.sharedMaterials);
        }

        // New parts start with an empty silhouette: clear colour and zero width.
        ClearSilhouette(activeRenderer);

        // The `Melee` and `Passive1` slots stay static; other slots get a menu or idle loop.
        if(currentWeaponDef.Slot == WeaponSlots.Melee || currentWeaponDef.Slot == WeaponSlots.Passive1)
        {
            return;
        }

        SetWeaponAnimation();
    }

    private void CreateMod(WeaponModCategory cat)
    {
        // A skin mod carries only materials, which go onto the weapon's skinned renderer; it gets
        // no `modRenderers` slot, so it cannot be highlighted by index.
        if(cat == WeaponModCategory.Skin)
        {
            Material[] mats = weaponModPrefabs[cat].GetComponent<MaterialHolder>().Materials;

            SkinnedMeshRenderer skinnedMeshRenderer = weaponInstance.GetComponentInChildren<SkinnedMeshRenderer>();

            if(skinnedMeshRenderer != null)
            {
                skinnedMeshRenderer.sharedMaterials = GetMergedMaterials(mats);
            }

            ClearSilhouette(skinnedMeshRenderer);
        }
        else
        {
            string idleAnimAttachPoint = WeaponFx.GetWeaponModAttachPointName(cat);

            GameObject mod = Instantiate(weaponModPrefabs[cat]);
            // The named attach point is searched for within the given depth of 10; if it is
            // missing, an error is logged and the root is used.
            Transform attachPoint = weaponInstance.transform.FindChildRecursive(idleAnimAttachPoint, 10);

            if (attachPoint == null)
            {
                Debug.LogError("Cannot find attach point: " + idleAnimAttachPoint + ". Attaching mod to base weapon transform");
                attachPoint = weaponInstance.transform;
            }

            mod.transform.parent = attachPoint;
            // Rotation is reset through the whole mod hierarchy so the mod lines up with the
            // attach point's axes.
            mod.transform.SetLocalRotationRecurively(Quaternion.identity);
            mod.transform.localPosition = Vector3.zero;
            mod.SetLayerRecursively(weaponLayer);

            SkinnedMeshRenderer skinnedMeshRenderer = mod.GetComponentInChildren<SkinnedMeshRenderer>(true);
            MeshRenderer meshRenderer = mod.GetComponentInChildren<MeshRenderer>(true);

            if (skinnedMeshRenderer != null && !skinnedMeshRenderers.Contains(skinnedMeshRenderer))
            {
                skinnedMeshRenderers.Add(skinnedMeshRenderer);
            }
            else if (meshRenderer != null && !meshRenderers.Contains(meshRenderer))
            {
                meshRenderers.Add(meshRenderer);
            }

            Renderer renderer = (skinnedMeshRenderer != null) ? (Renderer) skinnedMeshRenderer : meshRenderer;

            if (renderer != null)
            {
                renderer.sharedMaterials = GetMergedMaterials(renderer.sharedMaterials);
            }

            int index = ModCategoryToIndex(cat);
            // Kept so `SetHighlightedPart` can find this mod's renderer by category index.
            modRenderers[index] = renderer;

            ClearSilhouette(renderer);
        }
    }

    public void FixedUpdate()
    {
        // `MousePress` sets this to `Time.time`, so a positive value means a drag is in progress.
        if(mousePressedAt > 0)
        {
            mouseMovedAfterPress += Mathf.Abs(lastMouse.x - Input.mousePosition.x) + Mathf.Abs(lastMouse.y - Input.mousePosition.y);
            // Horizontal mouse movement since the last step turns the holder about a vertical axis
            // through its own position.
            WeaponModelHolder.transform.RotateAround(WeaponModelHolder.transform.position, new Vector3(0, 0.05f, 0), lastMouse.x - Input.mousePosition.x);
            
            // Vertical dragging pitches the model only while the right button is held and
            // `AllowVerticalRotation` is on.
            if(AllowVerticalRotation && Input.GetMouseButton(1))
            {
                WeaponModelHolder.transform.RotateAround(WeaponModelHolder.transform.position, new Vector3(-0.05f, 0, 0), lastMouse.y - Input.mousePosition.y);
            }
        }
        else if(Mathf.Abs(mouseThrowSpeed) > 0)
        {
            // Marks that the model is coasting rather than being dragged.
            mouseMovedAfterPress = -1;
            WeaponModelHolder.transform.RotateAround(WeaponModelHolder.transform.position, new Vector3(0, 0.05f, 0), mouseThrowSpeed);
            // Loses 2% per step and snaps to zero once below 0.002.
            mouseThrowSpeed = mouseThrowSpeed * 0.98f;

            if(Mathf.Abs(mouseThrowSpeed) < 0.002f)
            {
                mouseThrowSpeed = 0;
            }
        }

        // keep track of mouse velocity if it end in the same fixed loop

        if(mousePressedAt > 0 && !Input.GetMouseButton(0) && !Input.GetMouseButton(1))
        {
            // The release turns the last step's pixel delta into a spin speed: 40 px over 0.02 s
            // gives 0.005 × 2000 = 10, clamped to ±20.
            mouseThrowSpeed = Mathf.Clamp(0.005f * (lastMouse.x - Input.mousePosition.x) / Time.deltaTime, -20, 20);
            mousePressedAt = -1;
        }

        // Updated every step, so each delta covers exactly one fixed step.
        lastMouse = Input.mousePosition;
    }

    public void SetHighlightedPart(WeaponModCategory cat)
    {
        int viewIndex = ModCategoryToIndex(cat);
        SetHighlightedPart(viewIndex);
    }

    public void SetHighlightedPart(int rendererIndex)
    {
        // The previous highlight is cleared first, so calling with -1 simply removes it.
        if (highlightedPartIndex > -1)
        {
            ClearSilhouette(modRenderers[highlightedPartIndex]);
        }

        highlightedPartIndex = rendererIndex;

        if (highlightedPartIndex == -1)
        {
            return;
        }

        Renderer renderer = modRenderers[rendererIndex];
        // Empty slots hold null, which `SetSilhoutte` ignores.
        SetSilhoutte(renderer, HighlightColor, HighlightWidth);
    }

    private void ClearSilhouette(Renderer renderer)
    {
        SetSilhoutte(renderer, Color.clear, 0);
    }

    private void SetSilhoutte(Renderer renderer, Color color, float width)
    {
        if (renderer == null)
        {
            return;
        }

        // Writes into the renderer's shared materials, so every renderer using the same material
        // changes too; merged copies are per instance.
        Material[] materials = renderer.sharedMaterials;

        for (int materialIndex = 0; materialIndex < materials.Length; materialIndex++)
        {
            Material material = materials[materialIndex];
            material.SetColor("_SilhoutteTopColor", color);
            material.SetColor("_SilhoutteBottomColor", color);
            material.SetFloat("_SilhoutteWidth", width);
        }
    }

    public bool IsPreviewingPart(string id)
    {
        // Compares by id across all categories being previewed.
        foreach (string modId in previewedMods.Values)
        {
            if (modId == id)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsPreviewingAnyPart()
    {
        return previewedMods.Count > 0;
    }

    private int ModCategoryToIndex(WeaponModCategory cat)
    {
        // Indices must stay within 0 to 3 to fit the four-slot `modRenderers` array.
        switch (cat)
        {
            case WeaponModCategory.Clip:
                return 0;
            case WeaponModCategory.PERIPHERAL:
                return 1;
            case WeaponModCategory.SKILL:
                return 2;
            case WeaponModCategory.SPECIAL:
                return 3;
            default:
                return -1;
        }
    }

    private void SetWeaponAnimation()
    {
        Animation animation = weaponInstance.GetComponentInChildren<Animation>();

        if (animation != null)
        {
            AnimationState idleAnim = null;
            AnimationState menuAnim = null;

            // Enumerating an `Animation` yields its `AnimationState`s.
            IEnumerator it = animation.GetEnumerator();

            while (it.MoveNext())
            {
                AnimationState state = (AnimationState) it.Current;

                // "menu" is matched case-sensitively and "idle" case-insensitively; if several
                // states match, the last one enumerated wins, and menu takes priority over idle.
                if (state.name.Contains("menu"))
                {
                    menuAnim = state;
                }
                else if (state.name.ToLower().Contains("idle"))
                {
                    idleAnim = state;
                }
            }

            if (menuAnim != null)
            {
                menuAnim.wrapMode = WrapMode.Loop;
                animation.Play(menuAnim.name);
            }
            else if (idleAnim != null)
            {
                idleAnim.wrapMode = WrapMode.Loop;
                animation.Play(idleAnim.name);
            }
            else
            {
                // With neither a menu nor an idle state, the model stays still.
                animation.Stop();
            }
        }
    }

    public void MousePress(GameObject go, bool pressed)
    {
        // Only presses are handled here; `FixedUpdate` ends the drag once both mouse buttons are
        // released.
        if (pressed)
        {
            mousePressedAt = Time.time;
            mouseMovedAfterPress = 0;
        }
    }
}
