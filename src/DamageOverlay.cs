/*
 * Plays a timed screen effect on the local player's camera when they take damage, along with
 * directional hit markers. DoDamage sets the effect's strength and fade lengths from the share of
 * health lost, and Update fades the vignette, chromatic aberration and blur on the Vignetting
 * component from those targets. ShowDamageIndicator queues hit sources, and OnGUI draws a rotated
 * arrow texture toward each one until it expires. Below a set quality level, both the effect and
 * new damage are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Valvafen/UI/GameSession/DamageOverlay")]
public partial class DamageOverlay : MonoBehaviour
{
    void Awake()
    {
        Session = GameSession.Instance;

        damageOverlays = new List<DamageDirectionData>();
        // Each channel lasts for its full-strength time plus its falloff time, and the component
        // is turned off after the longest of these.
        maxEffectDuration = Mathf.Max(new float[] { fullIntensityDuration + intensityFalloffDuration, 
                                                    fullChromaticAberrationDuration + chromaticAberrationFalloffDuration, 
                                                    fullBlurDuration + blurFalloffDuration });

        vignett = gameObject.GetComponent<Vignetting>();

        vignetteShader = vignett.vignetteShader;
        blurShader = vignett.separableBlurShader;
        chromAberrationShader = vignett.chromAberrationShader;
    }

    void OnDisable()
    {
    }

    void Update()
    {
        int currGraphicsQuality = QualitySettings.GetQualityLevel();
        if (currGraphicsQuality <= disabledQualityLevel)
        {
            return;
        }

        UpdateEffect();
    }

    private void UpdateEffect()
    {
        float timeSinceEffectStart = Time.time - timeEffectStarted;
        
        // If all effects are done, disable the component.
        if (vignett.enabled && timeSinceEffectStart >= maxEffectDuration)
        {
            vignett.enabled = false;
            return;
        }

        // We are still w/in the effect time line, update.
        if (timeSinceEffectStart <= maxEffectDuration)
        {
            if (vignett.enabled == false)
            {
                vignett.enabled = true;
            }

            // These fractions are negative during the full-strength phase. Mathf.Lerp clamps them
            // to 0–1, so each value holds its target and then fades linearly to zero. For example,
            // with full 0.2 s and falloff 0.5 s, at 0.45 s the value is half its target.
            float percentIntensity = (timeSinceEffectStart - fullIntensityDuration) / intensityFalloffDuration;
            float percentChromaticAberration = (timeSinceEffectStart - fullChromaticAberrationDuration) / chromaticAberrationFalloffDuration;
            float percentBlur = (timeSinceEffectStart - fullBlurDuration) / blurFalloffDuration;

            vignett.intensity = Mathf.Lerp(targetIntensity, 0f, percentIntensity);
            vignett.chromaticAberration = Mathf.Lerp(targetChromaticAberration, 0f, percentChromaticAberration);

            vignett.blur = Mathf.Lerp(targetBlur, 0f, percentBlur);
            vignett.blurSpread = Mathf.Lerp(targetBlurSpread, 0f, percentBlur);
        }
    }

    public void DoDamage(float amount)
    {
		int currGraphicsQuality = QualitySettings.GetQualityLevel();
		if (currGraphicsQuality <= disabledQualityLevel)
		{
			return;
		}

        // Combo damage, if it is not time to reset.
        if (Time.time - timeEffectStarted > damageComboSpeed)
        {
            timeEffectStarted = Time.time;
            accumulatedDamage = amount;
        }
        else
        {
            accumulatedDamage += amount;
        }

        // With Health 60 and 40 damage accumulated, this gives 0.4.
        float percentDamage = accumulatedDamage / (Session.LocalPlayer.Health + accumulatedDamage);

        // Duration.
        chromaticAberrationFalloffDuration = chromaticAberrationFalloffDurationBase + (chromaticAberrationFalloffDurationBase * 50f * percentDamage * 0.1f);
        blurFalloffDuration = blurFalloffDurationBase + (blurFalloffDurationBase * 100f * percentDamage * 0.1f);
        intensityFalloffDuration = intensityFalloffDurationBase + (intensityFalloffDurationBase * 90f * percentDamage * 0.1f);

        // Only the falloff lengths are compared here, and the overall duration is never lowered.
        maxEffectDuration = Mathf.Max(maxEffectDuration, intensityFalloffDuration);
        maxEffectDuration = Mathf.Max(maxEffectDuration, chromaticAberrationFalloffDuration);
        maxEffectDuration = Mathf.Max(maxEffectDuration, blurFalloffDuration);

        // Intensity
        targetIntensity = minIntensity + ((maxIntensity - minIntensity) * percentDamage);
        targetChromaticAberration = minChromaticAberration + ((maxChromaticAberration - minChromaticAberration) * percentDamage);
        targetBlur = minBlur + ((maxBlur - minBlur) * percentDamage);
        targetBlurSpread = minBlurSpread + ((maxBlurSpread - minBlurSpread) * percentDamage);
    }

    public void ShowDamageIndicator(RemotePlayer player, float damage)
    {
        DamageDirectionData damageOverlay = new DamageDirectionData(player, damage);
        damageOverlays.Add(damageOverlay);
    }

    public void ShowDamageIndicator(Transform player, float damage)
    {
        DamageDirectionData damageOverlay = new DamageDirectionData(player, damage);
        damageOverlays.Add(damageOverlay);
    }

    public void OnGUI()
    {
        // The list is walked backwards so that RemoveAt does not skip the next entry.
        for (int i = damageOverlays.Count - 1; i >= 0; i--)
        {
            DamageDirectionData overlay = damageOverlays[i];

            // A hit of 100 damage shows for 2 s. Anything at or below 25 shows for the minimum 0.5
            // s.
            float indicatorDuration = Mathf.Max(0.5f, overlay.damageAmmount / 50f);

            float percentDamage = (Time.time - overlay.timeDamageStarted) / indicatorDuration;

            if (percentDamage > 1f || overlay.sourcePlayer == null)
            {
                damageOverlays.RemoveAt(i);
                continue;
            }

            // Calculate the angle from the camera to the damage source.
            Vector3 localPos = Session.LocalPlayer.MainCamera.transform.position;
            Vector2 from = new Vector2(overlay.sourcePlayer.position.x - localPos.x, overlay.sourcePlayer.position.z - localPos.z);

            Vector3 forwardVector = new Vector2(Session.LocalPlayer.MainCamera.transform.forward.x, Session.LocalPlayer.MainCamera.transform.forward.z);
            // Vector2.Angle is unsigned, giving 0–180 on the ground plane.
            float angle = Vector2.Angle(forwardVector, from);
            
            from.Normalize();

            Vector2 to = new Vector2(Session.LocalPlayer.MainCamera.transform.right.x, Session.LocalPlayer.MainCamera.transform.right.z);
            float dot = Vector2.Dot(from, to);
            // A source on the camera's left side maps the angle to 360 − angle, which turns it
            // into a full-circle bearing.
            if (dot < 0)
            {
                angle = 180 + (180 - angle);
            }

            //  Rotate the angle around 225 degrees ( to compensate for the rect being drawn at an angle )
            angle += 225;

            Matrix4x4 saveMat = GUI.matrix;

            // The quad's corner sits at the screen centre, so rotating around that corner swings
            // the arrow around the middle of the screen.
            Rect quadRect = new Rect(Screen.width * 0.5f, Screen.height * 0.5f, Screen.height * 0.5f, Screen.height * 0.5f);
            Vector2 pivot = new Vector2(quadRect.xMin , quadRect.yMin);
            GUIUtility.RotateAroundPivot(angle, pivot);

            // Alpha stays full until two thirds of the lifetime, then fades to zero. It is scaled
            // by damage / 50 with a floor of 25, so a 25-damage hit draws at half strength.
            GUI.color = new Color(1f, 1f, 1f, Mathf.Min(1f, 3f - 3f * percentDamage) * (Mathf.Max(25f, overlay.damageAmmount) / 50));

            GUI.DrawTexture(quadRect, DamageIndicator);

            GUI.color = Color.white;

            // Restoring the matrix and colour keeps later GUI drawing unrotated and untinted.
            GUI.matrix = saveMat;
        }
    }
}
