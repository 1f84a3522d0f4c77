using System;
using Twitch;
using UnityEngine;

public partial class PwnDetailsAvatarItemTile
{
	/// <summary>
	/// No initialiser, so it is null until assigned.
	/// </summary>
	public UITexture Texture;
}
