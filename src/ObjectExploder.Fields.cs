using ZALDATEC;
using Twitch;
using UnityEngine;

public partial class ObjectExploder
{
	public System.Collections.Generic.List<ObjectExploderAction> Actions;
	public int BulletCount;
	public Renderer RendererToAffect;
	public Material[] startingMaterials;
	public bool startingRendererEnabled;

	public partial class ObjectExploderAction
	{
		/// <summary>
		/// Each action pairs a bullet-count trigger with prefabs, material swaps and a renderer
		/// toggle.
		/// </summary>
		public int BulletCountTrigger;
		public GameObject[] PrefabsToSpawn;
		public Material[] MaterialsToSwap;
		public bool DisableRenderer;
	}
}
