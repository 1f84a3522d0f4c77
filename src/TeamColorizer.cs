/*
 * Recolors an object's meshes, particle animators, trails and lights for team display from Update,
 * which also runs in edit mode. Update works out a display mode from Team and, during play with a
 * local player, from whether Team matches that player's team. It swaps materials and colors and
 * calls OnTeamColorize only when that mode differs from the last one applied.
 */
using System;
using UnityEngine;
using Twitch;

/// <summary>
/// This changes the colors of the trails, materials, and particles according to what team they're on.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Valvafen/Utility/Team Colorizer")]
public partial class TeamColorizer : MonoBehaviour
{
    #region properties
	
    /// <summary>
    /// Reads Neutral until Update has applied a mode at least once.
    /// </summary>
    public TeamDisplayModes CurrentDisplayMode { get { return lastTeamDisplayMode.HasValue ? lastTeamDisplayMode.Value : TeamDisplayModes.Neutral; } }
	
    #endregion
	
    #region MonoBehaviour messages
	
    public virtual void Awake() { }
	
    public virtual void Update()
    {
        // The starting mode comes from Team alone: Friendly and Enemy map directly, and anything
        // else stays Neutral. This mode is kept in edit mode and when there is no local player.
        TeamDisplayModes currentDisplayMode = TeamDisplayModes.Neutral;		
        if (Team == TwitchTeams.Friendly)
        {
            currentDisplayMode = TeamDisplayModes.Friendly;
        }		
        if (Team == TwitchTeams.Enemy)
        {
            currentDisplayMode = TeamDisplayModes.Enemy;
        }
		
        if (Application.isEditor && !Application.isPlaying)
        {
            // Editing.  just use the default material
        }
        else if (LocalPlayer.Instance != null)
        {
            if (Team == TwitchTeams.Neutral)
            {
                currentDisplayMode = TeamDisplayModes.Neutral;
            }
            else
            {
                // The mode is relative to the local player. The same team shows Friendly and any
                // other non-neutral team shows Enemy, so an object on Enemy seen by a local player
                // also on Enemy appears Friendly.
                currentDisplayMode = (LocalPlayer.Instance.Team == Team) ? TeamDisplayModes.Friendly : TeamDisplayModes.Enemy;
            }
        }

        // This block runs only on the first pass or when the mode changes, so materials and colors
        // are not reassigned every frame.
        if (!lastTeamDisplayMode.HasValue || lastTeamDisplayMode.Value != currentDisplayMode)
        {
            lastTeamDisplayMode = currentDisplayMode;
			
            // Set the materials to either the approrpiate friendly or enemy version
            foreach (MeshMaterialsClass meshMaterial in MeshMaterials)
            {
                // Friendly is the default pick and is overridden for Enemy or Neutral. Particles,
                // trails and lights below follow the same pattern.
                Material newMaterial = meshMaterial.FriendlyMaterial;
                if (currentDisplayMode == TeamDisplayModes.Enemy)
                {
                    newMaterial = meshMaterial.EnemyMaterial;
                }
                if (currentDisplayMode == TeamDisplayModes.Neutral)
                {
                    newMaterial = meshMaterial.NeutralMaterial;
                }
				
                // Slot 0 is set through sharedMaterial. Any other slot is replaced by assigning a
                // whole modified array back to sharedMaterials.
                if (meshMaterial.MaterialIndex == 0)
                {
                    meshMaterial.MeshObject.sharedMaterial = newMaterial;
                }
                else
                {
                    // note: this Clone() is important, because for some reason
                    // unity assigns the memory location of the parent/default/any
                    // material in the objects materials array, not an actual clone!
                    Material[] newMaterials = (Material[]) meshMaterial.MeshObject.sharedMaterials.Clone();
                    newMaterials[meshMaterial.MaterialIndex] = newMaterial;
                    // Assigning the changed copy back is what applies the new material to the
                    // renderer.
                    meshMaterial.MeshObject.sharedMaterials = newMaterials;
                }
            }

            // Set the particle colors to either the approrpiate friendly or enemy version
            foreach (ParticleColorsClass particleColor in ParticleColors)
            {
                // The color array is changed and then assigned back to the animator. Only RGB is
                // replaced and each key keeps its alpha, so a key with alpha 0.5 and a chosen
                // color (1,0,0) becomes (1,0,0,0.5).
                Color[] particleColors = particleColor.ParticleAnimObject.colorAnimation;

                Color newColor = particleColor.FriendlyColor;
                if (currentDisplayMode == TeamDisplayModes.Enemy)
                {
                    newColor = particleColor.EnemyColor;
                }
                if (currentDisplayMode == TeamDisplayModes.Neutral)
                {
                    newColor = particleColor.NeutralColor;
                }

                for (int i = 0; i < particleColors.Length; ++i)
                {
                    particleColors[i] = new Color(newColor.r, newColor.g, newColor.b, particleColors[i].a);
                }

                particleColor.ParticleAnimObject.colorAnimation = particleColors;
            }
            // Set the trails to either the approrpiate friendly or enemy version
            foreach (TrailMaterialsClass trailMaterial in TrailMaterials)
            {
                Material newMaterial = trailMaterial.FriendlyMaterial;
                if (currentDisplayMode == TeamDisplayModes.Enemy)
                {
                    newMaterial = trailMaterial.EnemyMaterial;
                }
                if (currentDisplayMode == TeamDisplayModes.Neutral)
                {
                    newMaterial = trailMaterial.NeutralMaterial;
                }
				
                trailMaterial.TrailRendererObject.sharedMaterial = newMaterial;
            }
            // Set the lights to either the approrpiate friendly or enemy version
            foreach (LightColorsClass lightColor in LightColors)
            {
                Color newColor = lightColor.FriendlyColor;
                if (currentDisplayMode == TeamDisplayModes.Enemy)
                {
                    newColor = lightColor.EnemyColor;
                }
                if (currentDisplayMode == TeamDisplayModes.Neutral)
                {
                    newColor = lightColor.NeutralColor;
                }
				
                // Light entries with no light assigned are skipped.
                if (lightColor.LightObject != null)
                {
                    lightColor.LightObject.color = newColor;
                }
            }
			
            // Trigger any team colorization specific behaviors
            OnTeamColorize(currentDisplayMode);
        }
    }

    #endregion
	
    #region methods
	
    /// <summary>
    /// This hook runs after each applied mode change and receives the new mode; it does nothing
    /// here.
    /// </summary>
    protected virtual void OnTeamColorize(TeamDisplayModes teamDisplayMode) { }
	
    #endregion
	
    #region Serializable Classes

    [System.Serializable]
    public partial class MeshMaterialsClass
    {
    }

    [System.Serializable]
    public partial class ParticleColorsClass
    {
    }

    [System.Serializable]
    public partial class TrailMaterialsClass
    {
    }
	
    [System.Serializable]
    public partial class LightColorsClass
    {
    }

    [System.Serializable]
    public partial class UIColorClass
    {
        /// <summary>
        /// These are the default in-world and HUD colors for friendly (blue), enemy (red) and
        /// neutral (yellow). Enemy and neutral are the same in both sets, while the two friendly
        /// blues differ.
        /// </summary>
        public UIColorClass()
        {
            InWorldFriendlyColor = new Color(0.05f, 0.28f, 0.97f, 1.0f);
            InWorldEnemyColor = new Color(0.96f, 0.09f, 0.09f, 1.0f);
            InWorldNeutralColor = new Color(1.0f, 0.9f, 0.0f, 1.0f);
            HUDFriendlyColor = new Color(0.15f, 0.53f, 0.85f, 1.0f);
            HUDEnemyColor = new Color(0.96f, 0.09f, 0.09f, 1.0f);
            HUDNeutralColor = new Color(1.0f, 0.9f, 0.0f, 1.0f);
        }
    }	
    #endregion
}
