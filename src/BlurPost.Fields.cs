using UnityEngine;
using UnityEngine.Rendering;

public partial class BlurPost
{
	public float blend;
	public int blurIterations;
	public Material blurMaterial; // also: bool=2, Object=2
	public Shader blurShader;
	public float blurSize;
	public BlurType blurType;
	public Material compositeMaterial; // also: bool=2, Object=2
	public Shader compositeShader;
	public int downsample;
	public bool isSupported;
	public Camera mainCam;
	public RenderTexture mainCamRT; // also: Texture=2
	public FilterMode textureFilterMode;
}
