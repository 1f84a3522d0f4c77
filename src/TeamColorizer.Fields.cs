using System;
using UnityEngine;
using Twitch;

public partial class TeamColorizer
{
	/// <summary>
	/// Nullable, so "no mode yet" can be told apart from Enemy, which is 0.
	/// </summary>
	public TeamDisplayModes? lastTeamDisplayMode;
	public System.Collections.Generic.List<LightColorsClass> LightColors;
	public System.Collections.Generic.List<MeshMaterialsClass> MeshMaterials;
	public System.Collections.Generic.List<ParticleColorsClass> ParticleColors;
	public TwitchTeams Team;
	public System.Collections.Generic.List<TrailMaterialsClass> TrailMaterials;
	/// <summary>
	/// Created inline, so it is never null unless it is reassigned.
	/// </summary>
	public UIColorClass UIColors = new UIColorClass();

	public partial class MeshMaterialsClass
	{
		public Renderer MeshObject;
		/// <summary>
		/// Index into the renderer's materials array; it must be below that array's length.
		/// </summary>
		public int MaterialIndex;
		public Material FriendlyMaterial;
		public Material EnemyMaterial;
		public Material NeutralMaterial;
	}

	public partial class ParticleColorsClass
	{
		public ParticleAnimator ParticleAnimObject;
		public Color FriendlyColor;
		public Color EnemyColor;
		public Color NeutralColor;
	}

	public partial class TrailMaterialsClass
	{
		public TrailRenderer TrailRendererObject;
		public Material FriendlyMaterial;
		public Material EnemyMaterial;
		public Material NeutralMaterial;
	}

	public partial class LightColorsClass
	{
		public Light LightObject;
		public Color FriendlyColor;
		public Color EnemyColor;
		public Color NeutralColor;
	}

	public partial class UIColorClass
	{
		/// <summary>
		/// The in-world colours and the HUD colours are separate sets for the same three display
		/// modes.
		/// </summary>
		public Color InWorldFriendlyColor;
		public Color InWorldEnemyColor;
		public Color InWorldNeutralColor;
		public Color HUDFriendlyColor;
		public Color HUDEnemyColor;
		public Color HUDNeutralColor;
	}
}
