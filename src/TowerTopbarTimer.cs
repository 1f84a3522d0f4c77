/*
 * Updates a top bar that shows the wave count, the remaining bots and the home base health, and
 * shows banners at wave start and when the bot count reaches zero. Start must run before a damage
 * effect: it saves the gradient's original colors, which the color tween blends back to from red,
 * and it sets both tween ids to -1, meaning no tween is running.
 */
using System;
using UnityEngine;

public partial class TowerTopbarTimer : UnityEngine.MonoBehaviour
{
    private void Start()
    {
        mainFrom = this.homeBaseIconMainGradient.FromColor;
        mainTo = this.homeBaseIconMainGradient.ToColor;
        bgFrom = this.homeBaseIconBGGradient.FromColor;
        bgTo = this.homeBaseIconBGGradient.ToColor;
        this.scaleTweenId = -1;
        this.colorTweenId = -1;
    }

    public void UpdateWaveInfo(int currentWave, int maxWaves)
    {
        // Each call shows the wave-start banner, not only the first.
        IncomingWaveBanner.Show(AwardBannerPanel.NotificationType.WAVE_START, 0, null, null);
        // Shown as, for example, 3 / 10.
        this.nrOfWavesText.text = (currentWave + " / " + maxWaves).ToString();
    }

    public void UpdateWaveBotInfo(int currentBotCount, int maxBotCount)
    {
        // Zero or a negative count counts as cleared and shows the banner on each such call.
        if (currentBotCount <= 0)
        {
            WaveClearedBanner.Show(AwardBannerPanel.NotificationType.WAVE_CLEARED, 0, null, null);
        }
        this.nrOfBotsText.text = (currentBotCount.ToString());
        this.botCountCircle.RangeMin = (0f);
        this.botCountCircle.RangeMax = ((float) maxBotCount);
        // The ring's range is 0 to the max bot count, reset on every call before the amount is
        // set.
        this.botCountCircle.SetAmount((float) currentBotCount, true);
    }

    public void UpdateHomeBaseInfo(int health, int maxhealth)
    {
        this.healthText.text = (health.ToString());
        this.homeBaseCircle.RangeMin = (0f);
        this.homeBaseCircle.RangeMax = ((float) maxhealth);
        this.homeBaseCircle.SetAmount((float) health, true);
    }

    public void BounceAndIndicateHomeBaseDamage()
    {
        // Does nothing unless the icon root and both gradients are assigned.
        if (this.homeBaseIconRoot != null && this.homeBaseIconMainGradient != null && this.homeBaseIconBGGradient != null)
        {
            // A still-running tween is stopped first, so a repeated hit restarts the effect
            // instead of running two tweens on the same values.
            if (this.scaleTweenId >= 0)
            {
                SingletonBehaviour<IxroNix.TweenTGManager>.Instance.StopTween(this.scaleTweenId);
            }
            if (this.colorTweenId >= 0)
            {
                SingletonBehaviour<IxroNix.TweenTGManager>.Instance.StopTween(this.colorTweenId);
            }
            // Scale follows the curve for 0.3 seconds, then snaps back to 1 and clears the id.
            this.scaleTweenId = SingletonBehaviour<IxroNix.TweenTGManager>.Instance.StartTween(0.3f, (Action<float>) (f =>
            {
                float num = this.homeBaseIconAnimScaleCurve.Evaluate(f);
                this.homeBaseIconRoot.localScale = new UnityEngine.Vector3(num, num, num);
            }), (Action) (() =>
            {
                this.homeBaseIconRoot.localScale = UnityEngine.Vector3.one;
                this.scaleTweenId = -1;
            }));
            // For 1 second the main gradient blends between red and its saved colors by the curve
            // value; the end callback restores the saved colors exactly.
            this.colorTweenId = SingletonBehaviour<IxroNix.TweenTGManager>.Instance.StartTween(1f, (Action<float>) (f =>
            {
                float num = this.homeBaseIconAnimColorCurve.Evaluate(f);
                this.homeBaseIconMainGradient.FromColor = IxroNix.EasingUtility.Interpolate(UnityEngine.Color.red, mainFrom, num, IxroNix.Easing.Mode.In);
                this.homeBaseIconMainGradient.ToColor = IxroNix.EasingUtility.Interpolate(UnityEngine.Color.red, mainTo, num, IxroNix.Easing.Mode.In);
            }), (Action) (() =>
            {
                this.homeBaseIconMainGradient.FromColor = mainFrom;
                this.homeBaseIconMainGradient.ToColor = mainTo;
                this.colorTweenId = -1;
            }));
        }
    }
}
