using UnityEngine;

public partial class BlurEffectManager
{
	public BlurEffect blurEffect;
	public int blurEffectValue;
}
