using UnityEngine;
using strange.extensions.signal.impl;

public partial class WebUITexture
{
	public System.Action onLoad;
	public WebTextureManager.QueuedWebTextureRequest webTextureRequest;
}
