using UnityEngine;
using System;

/// <summary>
/// We want to tween (over a short time) when the player is shooting. 
/// The tween only needs to be x/y for the time being (no z-axis)
/// It should also be smoothed out and not linear.
/// 
/// This means whatever computes the delta x/y in the recoil should do proper math CLAMPING here.
/// </summary>
[AddComponentMenu("Valvafen/Server Objects/Players/LocalPlayerAimTweening")]
public partial class LocalPlayerAimTweening : MonoBehaviour
{
    private void Update()
    {
        // A negative value means idle until the next StartTween.
        if (currentLerp < 0)
        {
            return;
        }

        currentLerp += Time.deltaTime / currentLerpSeconds;
        currentLerp = Mathf.Min(currentLerp, 1f);

        // Position is start plus curve value times the offset, so a curve ending at 1 lands
        // exactly on start + offset; with start 2 and offset -2 that is 0.
        CurrentOffset.x = (RecoilMovementCurve.Evaluate(currentLerp) * this.currentOffset.x) + this.currentStart.x;
        CurrentOffset.y = (RecoilMovementCurve.Evaluate(currentLerp) * this.currentOffset.y) + this.currentStart.y;
        // Clamping each axis separately bounds a square, so the diagonal can reach about 1.41
        // times RecoilMaxDistance.
        CurrentOffset.x = Mathf.Clamp(CurrentOffset.x, RecoilMaxDistance * -1, RecoilMaxDistance);
        CurrentOffset.y = Mathf.Clamp(CurrentOffset.y, RecoilMaxDistance * -1, RecoilMaxDistance);

        // we're done
        if (currentLerp == 1f)
        {
            // Set before MaybeStartRecovery, which may reset it to 0.
            currentLerp = -1f; // pause

            MaybeStartRecovery();
        }
    }

    /// <summary>
    /// Specifically just kick based on the weapon you have
    /// </summary>
    /// <param name="weaponScript"></param>
    public void ApplyWeaponRecoilKick(WeaponScript weaponScript, bool isAdsOrZoom)
    {
        float multi = isAdsOrZoom ? AdsZoomRecoilMultiplier : 1f;

        Vector2 randomRecoilKick = weaponScript.CalculateRecoilOffset(multi);
        StartTween(randomRecoilKick.x, randomRecoilKick.y, RecoilMovementSeconds);
    }

    /// <summary>
    /// Starts a tween, this force recalibrates the inital offset point
    /// </summary>
    /// <param name="offsetX"></param>
    /// <param name="offsetY"></param>
    /// <param name="tweenSeconds"></param>
    private void StartTween(float offsetX, float offsetY, float tweenSeconds)
    {
        currentLerp = 0f;
        currentLerpSeconds = tweenSeconds;
        // Starting from the current position lets a new kick interrupt a running tween or recovery
        // without a jump.
        this.currentStart = this.CurrentOffset;
        this.currentOffset.x = offsetX;
        this.currentOffset.y = offsetY;
    }

    private void MaybeStartRecovery()
    {
        // Stops the loop, since the recovery tween ends at zero and calls back here.
        if (CurrentOffset == Vector2.zero)
        {
            return;
        }

        // Determine distance and how long it should take to recover
        float distance = Vector2.Distance(this.CurrentOffset, Vector2.zero);
        // With 10 units off centre at 40 per second, recovery takes 0.25 seconds, raised to
        // MinRecoilRecoverySeconds if that is longer.
        float recoverySeconds = distance / RecoilRecoveryPixelsPerSecond;

        // Clamp to extremes
        recoverySeconds = Math.Max(recoverySeconds, MinRecoilRecoverySeconds);

        // Start a tween to recovery with that value
        StartTween(CurrentOffset.x*-1, CurrentOffset.y*-1, recoverySeconds);
    }
}
