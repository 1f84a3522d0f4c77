using UnityEngine;

public partial class WeaponPreviewNavigable
{
	public RenderTexture outputTexture;
	public UITexture subscriber;
	public WeaponPreview WeaponPreview;
	/// <summary>
	/// Private without [SerializeField], so it is not saved by Unity.
	/// </summary>
	private Vector3 lastScale;
}
