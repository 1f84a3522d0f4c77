/*
 * Builds a remote player's character mesh from five body-part bundles. SetMeshBodyParts requests
 * one bundle per slot. Each completion stores the prefab in the slot inferred from the bundle name
 * and keeps the AssetReference. Once all five prefabs are present, the state moves to
 * CreatingHead. FixedUpdate then runs one step per physics tick: each creating step instantiates
 * one part and hangs its rigid pieces on the player's Bip01 bones, then the skinned renderers are
 * combined into CharacterMesh, and finally the component releases everything and removes itself.
 */
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.Shared;
using UnityEngine;

public partial class RemotePlayerMeshLazyLoader : MonoBehaviour
{
	void Awake()
	{
		player = GetComponent<RemotePlayer>();
	}
	
	private void FixedUpdate()
	{
		// Waiting means some prefabs have not loaded yet; any other state advances the build by
		// one step.
		if (BuildMeshStep != RemotePlayerMeshBuildStep.Waiting)
		{
			NextMeshBuildStep();
		}
	}
	
	private void OnDestroy()
	{
		// This flag makes loads that finish after destruction release their reference instead of
		// using it.
		isDestroyed = true;
		
		foreach (var assetReference in assetReferences)
		{
			assetReference.Destroy();
		}
		assetReferences.Clear();
	}
	
	private void OnLazyLoadComplete(AssetReference assetReference)
	{
		if (isDestroyed)
		{
			// already died before it finished loading
			assetReference.Destroy();
			return;
		}
		
		string bundleId = assetReference.BundleName;
		GameObject newPrefab = assetReference.Prefab;
		
		if (newPrefab == null)
		{
			Debug.LogError("ERROR: The bundle " + bundleId + " is null!");
		}
		
		BodyPartSlots slot = GetSlot(bundleId);
		// A second bundle that maps to the same slot replaces the earlier prefab.
		BodyPartPrefabs[(int)slot] = newPrefab;
		
		if (!assetReferences.Contains(assetReference))
		{
			// Kept so CleanUp or OnDestroy can release it later; the Contains check prevents
			// releasing it twice.
			assetReferences.Add(assetReference);
		}
		
		// Slots 0 to 4 must all be filled; a null prefab, logged above, leaves its slot empty and
		// the build never starts.
		if (BodyPartPrefabs[0] != null && BodyPartPrefabs[1] != null && BodyPartPrefabs[3] != null
			&& BodyPartPrefabs[2] != null && BodyPartPrefabs[4] != null)
		{
			BuildMeshStep = RemotePlayerMeshBuildStep.CreatingHead;
		}
	}
	
	private void CleanUp()
	{
		// Destroys the per-part instances and releases the bundles, then disables and removes this
		// component so FixedUpdate stops.
		foreach (GameObject go in BodyPartInstances)
		{
			Destroy(go);
		}
		
		foreach (var assetReference in assetReferences)
		{
			assetReference.Destroy();
		}
		assetReferences.Clear();
		
		enabled = false;
		Destroy(this);
	}
	
	public void SetMeshBodyParts(PlayerAvatarLoadoutData avatarLoadoutData, string variationSuffix = "")
	{
		// The suffix is appended to each id; the default "" uses the ids unchanged. Slot inference
		// needs each id to contain "head-", "chest-" and so on.
		Load(avatarLoadoutData.Head.ID + variationSuffix);
		Load(avatarLoadoutData.Chest.ID + variationSuffix);
		Load(avatarLoadoutData.Arm.ID + variationSuffix);
		Load(avatarLoadoutData.Hand.ID + variationSuffix);
		Load(avatarLoadoutData.Leg.ID + variationSuffix);
	}
	
	public void SetMeshBodyParts(Twitch.DataContracts.Profile.Avatar avatar)
	{
		Load(avatar.GetAvatarPartInSlot(BodyPartSlots.Head).Id);
		Load(avatar.GetAvatarPartInSlot(BodyPartSlots.Chest).Id);
		Load(avatar.GetAvatarPartInSlot(BodyPartSlots.Arm).Id);
		Load(avatar.GetAvatarPartInSlot(BodyPartSlots.Hand).Id);
		Load(avatar.GetAvatarPartInSlot(BodyPartSlots.Leg).Id);
	}
	
	void Load(string bundleId)
	{
		AssetManager.LoadBundleIntoMemory(bundleId, true, 1, null, OnLazyLoadComplete);
	}
	
	private void NextMeshBuildStep()
	{
		switch (BuildMeshStep)
		{
				
			case RemotePlayerMeshBuildStep.CreatingHead:
			case RemotePlayerMeshBuildStep.CreatingArm:
			case RemotePlayerMeshBuildStep.CreatingHand:
			case RemotePlayerMeshBuildStep.CreatingChest:
			case RemotePlayerMeshBuildStep.CreatingLeg:
				
				// The step's numeric value doubles as the index into BodyPartPrefabs, so each
				// creating step must equal the index of its matching slot.
				int index = (int)BuildMeshStep;
				BodyPartInstances[index] = Instantiate(BodyPartPrefabs[index]);
				
				Renderer[] renderers = BodyPartInstances[index].GetComponentsInChildren<Renderer>();
				foreach (Renderer renderer in renderers)
				{
					// Skinned renderers stay in place but are hidden; only rigid renderers are
					// reattached to bones below.
					if (renderer is SkinnedMeshRenderer)
					{
						renderer.enabled = false;
						continue;
					}
					
					Transform boneRoot = renderer.transform;
					// Climbs until the parent's name starts with "Bip01"; for example a renderer
					// at "Bip01 Head/HatRoot/Hat" ends with boneRoot = HatRoot.
					while (boneRoot.parent != null && !boneRoot.parent.name.StartsWith("Bip01"))
					{
						boneRoot = boneRoot.parent;
					}
					
					// Renderers with no Bip01 ancestor are left where they are.
					if (boneRoot.parent == null || !boneRoot.parent.name.StartsWith("Bip01"))
					{
						continue;
					}
					
					Transform bone =
						player.gameObject.transform.FindChildRecursive(boneRoot.parent.name);
					if (bone != null)
					{
						// Setting parent keeps the world pose, so the local pose is saved and
						// restored to keep the piece's offset relative to the player's bone.
						Vector3 lPos = boneRoot.localPosition;
						Quaternion lRot = boneRoot.localRotation;
						Vector3 lScale = boneRoot.localScale;
						
						boneRoot.parent = bone;
						
						boneRoot.localPosition = lPos;
						boneRoot.localRotation = lRot;
						boneRoot.localScale = lScale;
					}
				}
				
				// Advancing one step per tick spreads the instantiation over several physics
				// ticks.
				BuildMeshStep++;
				break;
				
			case RemotePlayerMeshBuildStep.CombiningMeshes:
				// IsLoading is cleared and the player is notified here; cleanup runs on the next
				// tick.
				MeshUtilities.CombineSkinnedRenderers(BodyPartInstances, player.CharacterMesh, false, false);
				IsLoading = false;
				player.MeshBuilt();
				BuildMeshStep++;
				break;
				
			case RemotePlayerMeshBuildStep.Cleanup:
				CleanUp();
				break;
		}
	}
	
	private BodyPartSlots GetSlot(string bundleName)
	{
		if (bundleName.Contains("head-"))
		{
			return BodyPartSlots.Head;
		}
		
		if (bundleName.Contains("chest-"))
		{
			return BodyPartSlots.Chest;
		}
		
		if (bundleName.Contains("arm-"))
		{
			return BodyPartSlots.Arm;
		}
		
		if (bundleName.Contains("hand-"))
		{
			return BodyPartSlots.Hand;
		}
		
		return BodyPartSlots.Leg;
		
	}
	
}
