using UnityEngine;

/// <summary>
/// Holds the picture shown in web textures while their image downloads.
/// </summary>
public class LoadingIndicatorTextureManager : MonoBehaviour
{
	public Texture2D Texture;
}
