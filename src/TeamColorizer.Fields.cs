using System;
using UnityEngine;
using Twitch;

public partial class TeamColorizer
{
	public TeamDisplayModes lastTeamDisplayMode;
	public System.Collections.Generic.List<LightColorsClass> LightColors;
	public System.Collections.Generic.List<MeshMaterialsClass> MeshMaterials;
	public System.Collections.Generic.List<ParticleColorsClass> ParticleColors;
	public TwitchTeams Team;
	public System.Collections.Generic.List<TrailMaterialsClass> TrailMaterials;
}
