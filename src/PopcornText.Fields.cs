using System.Collections.Generic;
using UnityEngine;

public partial class PopcornText
{
	public int bounceCount;
	public int FontSize;
	public Material HeadshotMaterial;
	public float MaxSecondsLife;
	public Material NormalMaterial;
	public Material NutshotMaterial;
	public static int POOL_SIZE;
	public static GameObject PoolContainer;
	static List<PopcornText.PopcornHit> popcornHits;

	private partial struct PopcornHit
	{
		/// <summary>
		/// PopcornHit is a struct, so reading it from the list gives a copy, and edits must be
		/// written back.
		/// </summary>
		public Vector3 position;
		public int damage;
	}
}
