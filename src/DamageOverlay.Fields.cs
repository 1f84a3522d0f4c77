using System.Collections.Generic;
using UnityEngine;

public partial class DamageOverlay
{
	public float accumulatedDamage;
	public float blurFalloffDurationBase;
	public float chromaticAberrationFalloffDurationBase;
	public Texture DamageIndicator;
	public List<DamageDirectionData> damageOverlays;
	public int disabledQualityLevel;
	public float fullBlurDuration;
	public float fullChromaticAberrationDuration;
	public float fullIntensityDuration;
	public float intensityFalloffDurationBase;
	public float maxEffectDuration;
	public GameSession Session;
	public float targetBlur;
	public float targetBlurSpread;
	public float targetChromaticAberration;
	public float targetIntensity;
	public float timeEffectStarted;
	public Vignetting vignett;
}
