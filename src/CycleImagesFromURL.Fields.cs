using System.Collections;
using System.Collections.Generic;
using Twitch;
using UnityEngine;

public partial class CycleImagesFromURL
{
	/// <summary>
	/// currentIndex is a plain int, and nothing here bounds it to the length of textures.
	/// </summary>
	public int currentIndex;
	public float duration;
	public AdResizeType resizeType;
	public List<Texture2D> textures;
	public float timeOfNextShow;
	public string textureToUse;
}
