/*
 * Models a bot weapon's spread (bloom): PerformAction raises the target or the current spread for
 * firing, jumping and walking, and DoFixedUpdate moves the current spread toward the target and
 * later lets it recover toward the minimum. Initialize must run before the other methods, because
 * it stores the weapon that Reset and PerformAction read. Initialize also caches the spread
 * settings that DoFixedUpdate uses, whereas PerformAction reads weapon.Settings on every call. A
 * change to the augmented settings therefore reaches DoFixedUpdate only after Initialize runs
 * again. activeRecoveryRate switches from Firing to Walking recovery once a burst cools down.
 */
using UnityEngine;

/// <summary>
/// AI Bot crosshair logic.
/// Basically a duplicate of what has been found in Crosshair.cs
/// </summary>
public partial class BotCrosshair
{
    private float spreadAmount;
    private float targetSpread;
    private float lastBloomActionTime;
    private float lastFireActionTime;
    private float currentRecoverRate;
    private bool isPlayerJumping;

    private float timeToStayFireing;

    private float weaponSpreadTargetJumping;
    private float weaponSpreadRate;
    private float weaponSpreadTargetWalking;
    private float weaponSpreadDegreesMin;
    private float weaponSpreadRecoveryDelay;
    private float weaponSpreadRecoveryRate;
    private float weaponSpreadRecoveryRateWalking;
    private float weaponShotsPerSecond;

    /// <summary>
    /// SpreadAmount is the spread divided by this ratio. For example, a spread of 7 with the
    /// default 140 gives 0.05.
    /// </summary>
    public float PixelToBloomRatio = 140.0f;

    public float SpreadAmount { get { return spreadAmount / PixelToBloomRatio; } }

    private RecoverRate activeRecoveryRate;

    private bool isVisible = false;
    public bool IsVisible { get { return isVisible; } set { isVisible = value;  } }

    private bool isHovering = false;
    public bool IsHovering { set
        {
            if (value == isHovering)
                return;

            isHovering = value;
        } }

    public void Reset()
    {
        // The spread restarts at the weapon minimum, with the target equal to it and jump state
        // cleared.
        spreadAmount = weapon.Settings.SpreadDegreesMin.GetValue();
        targetSpread = spreadAmount;
        activeRecoveryRate = RecoverRate.Walking;
        lastBloomActionTime = 0;
        isPlayerJumping = false;
    }

    public void CopyDataFromCrosshair(Crosshair crossHair)
    {
        PixelToBloomRatio = crossHair.PixelToBloomRatio;
        StaticReticle = crossHair.StaticReticle;
    }

    public void Initialize(BotWeaponScript weaponScript)
    {
        this.weapon = weaponScript;

        weaponSpreadTargetJumping = weapon.Settings.SpreadTargetJumping.GetValue();
        weaponSpreadRate = weapon.Settings.SpreadRate.GetValue();
        weaponSpreadTargetWalking = weapon.Settings.SpreadTargetWalking.GetValue();
        weaponSpreadDegreesMin = weapon.Settings.SpreadDegreesMin.GetValue();
        weaponSpreadRecoveryDelay = weapon.Settings.SpreadRecoveryDelay.GetValue();
        weaponSpreadRecoveryRate = weapon.Settings.SpreadRecoveryRate.GetValue();
        weaponSpreadRecoveryRateWalking = weapon.Settings.SpreadRecoveryRateWalking.GetValue();
        weaponShotsPerSecond = weapon.Settings.ShotsPerSecond.GetValue();

        activeRecoveryRate = RecoverRate.Walking;
    }

    public void PerformAction(CrosshairAction action)
    {
        switch (action)
        {
            case CrosshairAction.Fire:

                // Both timestamps are refreshed and recovery switches to the faster firing rate.
                lastBloomActionTime = Time.time;
                lastFireActionTime = Time.time;
                activeRecoveryRate = RecoverRate.Fireing;

                float targetSpreadJumping = weapon.Settings.SpreadTargetJumping.GetValue();
                // While jumping, a shot whose target is below the jump target only lifts the
                // target to that value and returns early. That path skips both the per-shot
                // increase and the clamp to SpreadDegreesMax at the end. For example, a target of
                // 2 with a jump target of 5 becomes 5, not 5 plus the increase.
                if (isPlayerJumping && targetSpread < targetSpreadJumping)
                {
                    targetSpread = targetSpreadJumping;
                    return;
                }

                float spreadIncreasePerShot = weapon.Settings.SpreadIncreasePerShot.GetValue();
                targetSpread += spreadIncreasePerShot;

                break;
            case CrosshairAction.Jump:
                lastBloomActionTime = Time.time;
                isPlayerJumping = true;

                float spreadTargetJumping = weapon.Settings.SpreadTargetJumping.GetValue();
                // Jumping raises the current spread at once, not gradually, whenever it is below
                // the jump target.
                if (spreadAmount < spreadTargetJumping)
                {
                    spreadAmount = spreadTargetJumping;
                    targetSpread = spreadAmount;
                }
                break;
            case CrosshairAction.Walk:
                // Walking is ignored in the air, and it only ever raises the target to the walking
                // value. The bloom time is refreshed only in that case, so walking at or below
                // that spread keeps holding off recovery.
                if (isPlayerJumping)
                    return;

                float spreadTargetWalking = weapon.Settings.SpreadTargetWalking.GetValue();
                if (targetSpread <= spreadTargetWalking)
                {
                    targetSpread = spreadTargetWalking;
                    lastBloomActionTime = Time.time;
                }

                break;
            case CrosshairAction.Decend:
                // Clearing the flag stops DoFixedUpdate from pinning the target to the jump value.
                if (isPlayerJumping)
                    isPlayerJumping = false;
                break;
        }



        // Both the target and the current spread are capped at the weapon maximum on every path
        // except the early return taken while firing in the air.
        float degreesMax = weapon.Settings.SpreadDegreesMax.GetValue();
        targetSpread = Mathf.Min(targetSpread, degreesMax);
        spreadAmount = Mathf.Min(spreadAmount, degreesMax);
    }

    public void DoFixedUpdate()
    {
        // While airborne, the target is pinned to the jump value and the bloom time is refreshed
        // on every tick, so recovery cannot start until a Decend action arrives.
        if (isPlayerJumping)
        {
            targetSpread = weaponSpreadTargetJumping;
            lastBloomActionTime = Time.time;
        }

        // The spread grows by weaponSpreadRate times deltaTime and never passes the target. For
        // example, a rate of 10 with a deltaTime of 0.02 adds 0.2 per call.
        if (targetSpread > spreadAmount)
        {
            spreadAmount += weaponSpreadRate * Time.deltaTime;

            if (spreadAmount > targetSpread)
                spreadAmount = targetSpread;
        }

        float degreesMin = weaponSpreadDegreesMin;
        if (spreadAmount > degreesMin)
        {
            float recoveryDelay = weaponSpreadRecoveryDelay;
            float recoveryRate = weaponSpreadRecoveryRate;
            float recoveryRateWalking = weaponSpreadRecoveryRateWalking;

            // Recovery starts only after recoveryDelay has passed since the last bloom action.
            // Setting the target 2 below the current spread keeps the growth step from pulling the
            // spread back up on the next tick.
            if (Time.time - lastBloomActionTime > recoveryDelay)
            {
                targetSpread = spreadAmount - 2f;

                switch (activeRecoveryRate)
                {
                    // Firing recovery returns to walking once the spread is within 0.01 of the
                    // minimum, or once three shot intervals have passed since the last shot,
                    // capped at 1 second. For example, 10 shots per second gives 0.3 s, while 2
                    // shots per second gives 1.5 s, which is capped to 1 s.
                    case RecoverRate.Fireing:
                        spreadAmount -= recoveryRate * Time.deltaTime;

                        float fireTime = Time.time - lastFireActionTime;
                        float secondsToStayFiring = ((1f / weaponShotsPerSecond) * 3f); //takes a few bullets to start really recovering/cool down
                        secondsToStayFiring = Mathf.Min(1f, secondsToStayFiring);

                        if (spreadAmount - degreesMin < 0.01f || fireTime > secondsToStayFiring)
                            activeRecoveryRate = RecoverRate.Walking;

                        break;
                    case RecoverRate.Walking:
                        spreadAmount -= recoveryRateWalking * Time.deltaTime;
                        break;
                }
            }
        }

        // This final clamp keeps the spread from ever ending below the weapon minimum.
        spreadAmount = Mathf.Max(spreadAmount, degreesMin);
    }

    private enum RecoverRate
    { Walking, Fireing }
}
