using UnityEngine;
using System.Collections.Generic;

public partial class MaterialBuffEffect
{
	public bool hasLoadedMaterials;
	/// <summary>
	/// In Unity, materials created at runtime outlive their renderer unless they are destroyed
	/// explicitly.
	/// </summary>
	public List<Material> MaterialsToDestroy;
	public Material MaterialToUse;
	public Material[] modifiedMaterials;
	private RemotePlayer remotePlayer;
	private LocalPlayer localPlayer;
	private LocalBotPlayer localBotPlayer;
}
