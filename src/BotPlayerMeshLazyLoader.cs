using UnityEngine;
using Twitch;

public partial class BotPlayerMeshLazyLoader : MonoBehaviour
{
    #region Unity Events
	void Awake ()
	{
        player = GetComponent<LocalBotPlayer>();
	}

    // The build steps run on fixed update, one step per call, so we don't freeze up unity.
	void FixedUpdate ()
	{
        // Waiting is the idle state; OnLazyLoadComplete moves it to CreatingHead once all five
        // slots hold a prefab, and each call then performs one build step.
        if(BuildMeshStep != RemotePlayerMeshBuildStep.Waiting)
            NextMeshBuildStep();
	}
	
    void OnDestroy()
    {
        // Bundle loads may still finish after destruction; OnLazyLoadComplete checks this flag and
        // destroys the loaded content instead of using it.
        isDestroyed = true;

        foreach (GameObject g in BodyPartInstances)
            if (g != null)
                GameObject.Destroy(g);

        foreach (AssetReference reference in assetReferences)
            reference.Destroy();
        assetReferences.Clear();
    }
    #endregion

    private void OnLazyLoadComplete(AssetReference assetReference)
    {
        if(assetReference == null)
           Debug.Log("assetReference == null");
        // This player instance has been destroyed, and we need to destroy any loaded content from it.
        if(isDestroyed)
        {
            assetReference.Destroy();
            return;
        }
        string bundleId = assetReference.BundleName;
        GameObject asset = assetReference.Prefab;
        if (asset == null)
            Debug.LogError("ERROR: The bundle " + bundleId + " is null!");
        // A bundle whose name matches no part prefix falls into the LEG slot, so a later bundle
        // can overwrite an earlier one there.
        BodyPartSlots _slot = GetSlot(bundleId);
        BodyPartPrefabs[(int)_slot] = asset;
        // The same reference can arrive more than once; keeping one entry stops CleanUp from
        // destroying it twice.
        if (!assetReferences.Contains(assetReference))
            assetReferences.Add(assetReference);

        // Building starts only when every slot is filled, whatever order the loads finish in.
        if(BodyPartPrefabs[(int)BodyPartSlots.Head] != null && BodyPartPrefabs[(int)BodyPartSlots.Arm] != null && BodyPartPrefabs[(int)BodyPartSlots.Hand] != null &&
           BodyPartPrefabs[(int)BodyPartSlots.Chest] != null && BodyPartPrefabs[(int)BodyPartSlots.Leg] != null)
        {
            BuildMeshStep = RemotePlayerMeshBuildStep.CreatingHead;
        }
    }

    /// <summary>
    /// Cleans up any leftover temp references to objects
    /// </summary>
    private void CleanUp()
    {
        // Only the instances are destroyed here; the combined mesh was already written into the
        // player's CharacterMesh.
        foreach (GameObject g in BodyPartInstances)
            GameObject.Destroy(g);

        foreach (AssetReference reference in assetReferences)
            reference.Destroy();
        assetReferences.Clear();

        // Disabling first keeps FixedUpdate from running another step before the component is
        // actually removed.
        enabled = false;
        Destroy(this);
    }

    /// <summary>
    /// Starts loading the body part bundles; once all are loaded they are combined on the avatar's skeleton
    /// </summary>
    public void SetMeshBodyParts(BotAvatarLoadoutData avatarLoadoutData, string variationSuffix = "")
    {
        // All five loads are started together; completion order is not fixed, so
        // OnLazyLoadComplete matches each bundle to its slot by name.
        Load(avatarLoadoutData.Head.ID + variationSuffix);
        Load(avatarLoadoutData.Chest.ID + variationSuffix);
        Load(avatarLoadoutData.Arm.ID + variationSuffix);
        Load(avatarLoadoutData.Hand.ID + variationSuffix);
        Load(avatarLoadoutData.Leg.ID + variationSuffix);
    }

    private void Load(string bundleId)
    {
        AssetManager.LoadBundleIntoMemory(bundleId, true, 1, null, OnLazyLoadComplete);
    }


    #region Creating Meshes

    /// <summary>
    /// Seeing the frame drops?  Look here..
    /// Performs the next step of building the character: instantiating each body part and moving its bones
    /// onto the avatar's skeleton, then combining the meshes, then cleaning up.
    /// </summary>
    private void NextMeshBuildStep()
    {
        switch (BuildMeshStep)
        {
            case RemotePlayerMeshBuildStep.CreatingHead:
            case RemotePlayerMeshBuildStep.CreatingArm:
            case RemotePlayerMeshBuildStep.CreatingHand:
            case RemotePlayerMeshBuildStep.CreatingChest:
            case RemotePlayerMeshBuildStep.CreatingLeg:
                // The Creating steps double as slot indices, so their order must match
                // BodyPartSlots; for example CreatingHead must equal (int)HEAD.
                int bodyPart = (int)BuildMeshStep;
                BodyPartInstances[bodyPart] = Instantiate(BodyPartPrefabs[bodyPart]);

                Renderer[] renderers = BodyPartInstances[bodyPart].GetComponentsInChildren<Renderer>();
                
                foreach (Renderer r in renderers)
                {
                    // We do not just use the parent of the renderer, as there is an extra mesh node in between
                    // This could end up being changed in the rigging so we look for the actual bip node
                    if (r is SkinnedMeshRenderer)
                    {
                        // Skinned renderers are hidden here and left for the combine step; only
                        // rigid parts are reparented.
                        r.enabled = false;
                        continue;
                    }

                    Transform t = r.transform;
                    while (t.parent != null && !t.parent.name.StartsWith("Bip01"))
                        t = t.parent;
                    
                    // A part with no Bip01 ancestor stays where it was instantiated.
                    if (t.parent == null || !t.parent.name.StartsWith("Bip01"))
                        continue;

                    Transform bone = GameObjectUtilities.FindChildRecursive(player.gameObject.transform, t.parent.name);
                    if (bone != null)
                    {
                        // Local values are saved because setting parent keeps world pose;
                        // restoring them gives the part the same offset from the avatar bone as
                        // from its own bone.
                        Vector3 localPosition = t.localPosition;
                        Quaternion localRotation = t.localRotation;
                        Vector3 localScale = t.localScale;

                        t.parent = bone;
                        t.localPosition = localPosition;
                        t.localRotation = localRotation;
                        t.localScale = localScale;
                    }
                }
                // Increments run through the Creating steps in enum order and then reach
                // CombiningMeshes.
                BuildMeshStep++;

                break;

            case RemotePlayerMeshBuildStep.CombiningMeshes:

                MeshUtilities.CombineSkinnedRenderers(BodyPartInstances, player.CharacterMesh, false, false);
                
                // IsLoading is cleared before MeshBuilt so code called from there sees loading as
                // finished.
                IsLoading = false;
                player.MeshBuilt();

                BuildMeshStep++;

                break;

            case RemotePlayerMeshBuildStep.Cleanup:
                CleanUp();

                break;
        }
    }
    #endregion

    private BodyPartSlots GetSlot(string bundleName)
    {
        // Checks run in order, so a name containing more than one prefix gets the first match.
        if (bundleName.Contains("head-"))
            return BodyPartSlots.Head;
        else if (bundleName.Contains("chest-"))
            return BodyPartSlots.Chest;
        else if (bundleName.Contains("arm-"))
            return BodyPartSlots.Arm;
        else if (bundleName.Contains("hand-"))
            return BodyPartSlots.Hand;
        else
            return BodyPartSlots.Leg;

    }

}
