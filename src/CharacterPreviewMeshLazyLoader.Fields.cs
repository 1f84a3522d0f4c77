using System;
using Twitch;
using UnityEngine;

public partial class CharacterPreviewMeshLazyLoader
{
	public CharacterPreview preview;
	/// <summary>
	/// Five slots, and an index outside 0 to 4 throws.
	/// </summary>
	private string[] BodyPartBundleIds = new string[5];
}
