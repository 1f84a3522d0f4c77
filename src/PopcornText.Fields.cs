using System.Collections.Generic;
using UnityEngine;

public partial class PopcornText
{
	public int bounceCount;
	public Material HeadshotMaterial;
	public float MaxSecondsLife;
	public Material NormalMaterial;
	public Material NutshotMaterial;
	public static int POOL_SIZE;
	public static GameObject PoolContainer;
	static List<PopcornText.PopcornHit> popcornHits;
}
