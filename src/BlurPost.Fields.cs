using UnityEngine;
using UnityEngine.Rendering;

public partial class BlurPost
{
	public float blend;
	public int blurIterations;
	public Material blurMaterial;
	public Shader blurShader;
	public float blurSize;
	public BlurType blurType;
	public Material compositeMaterial;
	public Shader compositeShader;
	public int downsample;
	public bool isSupported;
	public Camera mainCam;
	public RenderTexture mainCamRT;
	public FilterMode textureFilterMode;
}
