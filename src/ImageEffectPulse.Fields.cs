using UnityEngine;
using System.Collections;

public partial class ImageEffectPulse
{
	/// <summary>
	/// Seconds as a float; defaults to 0 until assigned.
	/// </summary>
	public float timePerPulse;
	public UISlicedSprite uiSlicedSprite;
}
