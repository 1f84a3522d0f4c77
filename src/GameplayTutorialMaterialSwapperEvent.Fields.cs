using UnityEngine;

public partial class GameplayTutorialMaterialSwapperEvent
{
	public Renderer RendererToAffect;
	public bool SwapToStartingMaterials;
	/// <summary>
	/// Nothing here checks the array's length against the renderer's material count.
	/// </summary>
	public Material[] MaterialsToSwap;
}
