using System;
using UnityEngine;

public partial class UI_ImageTile
{
	public WebTexture currentWebTexture;
	public bool hasRequestedIcon;
	public GUITexture iconTexture;
	public bool isDestroyed;
	public Rect PixelInset;
	/// <summary>
	/// Only this class can raise it, while outside code can only add or remove handlers.
	/// </summary>
	public event Action TextureChanged;
	public string path;
	public TextureFormat textureFormat;
}
