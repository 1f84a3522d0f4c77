using System.Collections.Generic;
using UnityEngine;

public partial class DamageOverlay
{
	/// <summary>
	/// accumulatedDamage starts at 0, and no cap is applied in this file.
	/// </summary>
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
	public float intensityFalloffDuration;
	public float chromaticAberrationFalloffDuration;
	public float blurFalloffDuration;
	/// <summary>
	/// Each effect has a min/max pair, and nothing here enforces min &lt;= max.
	/// </summary>
	public float minIntensity;
	public float maxIntensity;
	public float minChromaticAberration;
	public float maxChromaticAberration;
	public float minBlur;
	public float maxBlur;
	public float minBlurSpread;
	public float maxBlurSpread;
	public float damageComboSpeed;
	public Shader vignetteShader;
	public Shader blurShader;
	public Shader chromAberrationShader;
}
