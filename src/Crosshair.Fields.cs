using UnityEngine;

public partial class Crosshair
{
	public System.Collections.Generic.List<Texture> BloomReticles;
	public System.Collections.Generic.List<UI_Element> boomReticleElements;
	public Color DefaultColor;
	public Color HoverColor;
	public bool isHovering;
	public bool isPlayerJumping;
	public float lastBloomActionTime;
	public float lastFireActionTime;
	public UI_RootElement parentElement;
	public float PixelToBloomRatio;
	public float spreadAmount;
	public UI_Element staticReticleElement;
	public GameObject staticReticleGO;
	public float targetSpread;
	public WeaponScript weapon;
	public Texture StaticReticle;
	/// <summary>
	/// Defaults to Walking because that is the first member of RecoverRate.
	/// </summary>
	private RecoverRate activeRecoveryRate;

	/// <summary>
	/// Values follow declaration order, so Walking is 0 and Fireing is 1.
	/// </summary>
	private enum RecoverRate
	{ Walking, Fireing }
}
