using UnityEngine;

public partial class WeaponPreviewNavigable
{
	public RenderTexture outputTexture; // also: Object=2
	public UITexture subscriber;
	public WeaponPreview WeaponPreview;
	private Vector3 lastScale;
}
