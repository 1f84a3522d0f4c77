/*
 * Tints a player's character mesh by merging its materials with MaterialToUse and applying the
 * result to whichever player references the manager set. Disabling resets the mesh materials.
 * Merged materials are owned here and destroyed when rebuilt or when this component is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Valvafen/Server Objects/Players/Effects/MaterialBuffEffect")]
public partial class MaterialBuffEffect : PlayerBuffEffectBase
{
    public MaterialBuffEffect() {
        MaterialsToDestroy = new List<Material>();
    }
    /// <summary>
    /// The player references are copied from the manager, which is expected to have set the one for
    /// its own player before calling Init.
    /// </summary>
    public override void Init(PlayerBuffEffectManager manager)
    {
        base.Init(manager);
        remotePlayer = manager.remotePlayer;
        localPlayer = manager.localPlayer;
        localBotPlayer = manager.localBotPlayer;
    }
	/// <summary>
	/// The GameObject's active state doubles as the "effect is on" flag that the manager's
	/// UpdateMaterialEffects reads.
	/// </summary>
	public override void EnableEffect ()
	{
        gameObject.SetActive(true);

        if (remotePlayer != null)
        {
            CreateModifiedMaterials(remotePlayer.CharacterMesh.sharedMaterials, remotePlayer.IsLoading);
            remotePlayer.ApplyMaterialEffect(modifiedMaterials, MaterialToUse);
        }

        if (localPlayer != null)
        {            
            CreateModifiedMaterials(localPlayer.CharacterMesh.sharedMaterials, localPlayer.IsLoading);
            localPlayer.ApplyMaterialEffect(modifiedMaterials, MaterialToUse);
        }

        if (localBotPlayer != null)
        {            
            CreateModifiedMaterials(localBotPlayer.CharacterMesh.sharedMaterials, localBotPlayer.IsLoading);
            localBotPlayer.ApplyMaterialEffect(modifiedMaterials, MaterialToUse);
        }
	}

	public override void DisableEffect ()
	{
        gameObject.SetActive(false);

        if (remotePlayer != null)
        {
            remotePlayer.ResetMeshMaterials();
        }

        if (localPlayer != null)
        {
            localPlayer.ResetMeshMaterials();
        }

        if (localBotPlayer != null)
        {
            localBotPlayer.ResetMeshMaterials();
        }
    }

    private void CreateModifiedMaterials(Material[] sourceMaterials, bool isLoading)
    {
        // Once the materials are built from a fully loaded mesh, they are cached and every later
        // call reuses them. While the player is still loading the flag stays false, so a later
        // EnableEffect, for example through UpdateMaterialEffects, builds them again from the real
        // materials.
        if (hasLoadedMaterials)
        {
            return;
        }

        hasLoadedMaterials = !isLoading;
        // Destroy any materials we created last time
        foreach (Material oldMaterial in MaterialsToDestroy)
        {
            Destroy(oldMaterial);
        }
        MaterialsToDestroy.Clear();

        // The output array has one entry per source material slot, so the applied array lines up
        // with the mesh's submeshes.
        int materialCount = sourceMaterials.Length;
        modifiedMaterials = new Material[materialCount];

        // Create new materials
        for (int index = 0; index < materialCount; index++)
        {
            if (isLoading)
            {
                // While loading, MaterialToUse itself is used unmerged, and it is not added to the
                // destroy list because this component did not create it.
                modifiedMaterials[index] = this.MaterialToUse;
            }
            else
            {
                // Create materials that blend the source material with the custom material
                modifiedMaterials[index] = MaterialUtilities.MergeMaterial(this.MaterialToUse, sourceMaterials[index]);
                // The index suffix gives each merged copy a distinct name per material slot.
                modifiedMaterials[index].name = modifiedMaterials[index].name + " Buff " + index;

                MaterialsToDestroy.Add(modifiedMaterials[index]);
            }
        }
    }

    /// <summary>
    /// Merged materials are separate assets, so they are destroyed explicitly along with the
    /// component.
    /// </summary>
    private void OnDestroy()
    {
        foreach (Material oldMaterial in MaterialsToDestroy)
        {
            Destroy(oldMaterial);
        }
    }

}
