/*
 * Drives a weapon crosshair whose outer reticles spread apart as the player fires, walks or jumps,
 * then shrink back to a minimum. Initialize stores the weapon and builds the reticle objects under
 * a shared root. PerformAction raises a target spread for each event, and FixedUpdate moves the
 * current spread toward that target, runs the delayed recovery and places the reticles. Every
 * limit and rate comes from the weapon's settings, so Initialize must run before PerformAction or
 * FixedUpdate.
 */
using UnityEngine;

public enum CrosshairAction
{
    Jump,
    Decend,
    Fire, 
    Walk,

}

[AddComponentMenu("Valvafen/UI/GameSession/Crosshair")]
public partial class Crosshair : MonoBehaviour
{
    public UI_Element                   UIElement { get; private set; }
    /// <summary>
    /// The internal spread is also used directly as a pixel offset when the reticles are placed;
    /// this public value divides it by PixelToBloomRatio.
    /// </summary>
    public float                        SpreadAmount { get { return spreadAmount / PixelToBloomRatio; } }

    /// <summary>
    /// Until CreateGameObjects has added UIElement, reading gives false and writing is ignored.
    /// </summary>
    public bool IsVisible
    {
        get
        {
            if (UIElement == null)
            {
                return false;
            }

            return UIElement.IsVisible;
        }

        set
        {
            if (UIElement == null)
            {
                return;
            }

            UIElement.IsVisible = value;
        }
    }

    public bool IsHovering
    {
        // An unchanged value returns early, so the textures are tinted only when hover state
        // flips. Initialize must have run, because the static reticle is read without a null
        // check.
        set
        {
            if (value == isHovering)
            {
                return;
            }

            isHovering = value;

            if (value == true)
            {
                staticReticleElement.GetComponent<GUITexture>().color = HoverColor;

                foreach (UI_Element reticle in boomReticleElements)
                {
                    reticle.GetComponent<GUITexture>().color = HoverColor;
                }
            }
            else
            {
                staticReticleElement.GetComponent<GUITexture>().color = DefaultColor;

                foreach (UI_Element reticle in boomReticleElements)
                {
                    reticle.GetComponent<GUITexture>().color = DefaultColor;
                }
            }
        }
    }

    /// <summary>
    /// Returns to the minimum spread with no pending growth. A bloom time of zero makes the
    /// recovery delay count as already passed. lastFireActionTime is left unchanged.
    /// </summary>
    public void Reset()
    {
        spreadAmount = weapon.Settings.SpreadDegreesMin.GetValue();
        targetSpread = spreadAmount;
        activeRecoveryRate = RecoverRate.Walking;
        lastBloomActionTime = 0f;
        isPlayerJumping = false;
    }

    /// <summary>
    /// Must run before PerformAction or FixedUpdate, since both read weapon.Settings.
    /// </summary>
    public void Initialize(WeaponScript weaponScript)
    {
        weapon = weaponScript;

        // Create game objects for crosshair.
        CreateGameObjects();

        activeRecoveryRate = RecoverRate.Walking;
    }

    public void PerformAction(CrosshairAction action)
    {
        switch (action)
        {
            // Firing restarts the recovery delay and switches to the faster firing recovery rate.
            case CrosshairAction.Fire:
                lastBloomActionTime = Time.time;
                lastFireActionTime = Time.time;

                activeRecoveryRate = RecoverRate.Fireing;

                float jumpTargetBloomValue = weapon.Settings.SpreadTargetJumping.GetValue();
                // While airborne, a shot only lifts the target up to the jump level, and the
                // return skips the max clamp at the end.
                if (isPlayerJumping && targetSpread < jumpTargetBloomValue)
                {
                    targetSpread = jumpTargetBloomValue;
                    return;
                }
                else
                {
                    // Bloom target spread per shot.
                    float increasePerShot = weapon.Settings.SpreadIncreasePerShot.GetValue();
                    // For example, a target of 2 with 0.5 per shot becomes 2.5, then the clamp
                    // below caps it at SpreadDegreesMax.
                    targetSpread += increasePerShot;
                }
                break;

            case CrosshairAction.Jump:
                lastBloomActionTime = Time.time;
                isPlayerJumping = true;
        
                float targetWhileJumping = weapon.Settings.SpreadTargetJumping.GetValue();
                // Unlike other actions, a jump moves the current spread straight to the jump level
                // with no ramp-up. It never lowers a larger spread.
                if (spreadAmount < targetWhileJumping)
                {
                    spreadAmount = targetWhileJumping;
                    targetSpread = spreadAmount;
                }
                break;

            case CrosshairAction.Walk:
                // Walking is ignored in the air, so it cannot pull the target below the jump
                // level.
                if (isPlayerJumping)
                {
                    return;
                }

                float walkingTargetSpread = weapon.Settings.SpreadTargetWalking.GetValue();
                // Walking only raises the target and never lowers it. The delay timer is refreshed
                // only when the target was at or below the walking level.
                if (targetSpread <= walkingTargetSpread)
                {
                    targetSpread = walkingTargetSpread;
                    lastBloomActionTime = Time.time;
                }
                break;

            case CrosshairAction.Decend:
                // Clearing the flag stops FixedUpdate from pinning the target to the jump level,
                // so recovery can begin.
                if (isPlayerJumping)
                {
                    isPlayerJumping = false;
                }
                break;

            default:
                break;

        }

        // Clamp the spread to a maximum.
        float spreadMax = weapon.Settings.SpreadDegreesMax.GetValue();
        targetSpread = Mathf.Min(targetSpread, spreadMax);
        spreadAmount = Mathf.Min(spreadAmount, spreadMax);
    }

    private void CreateGameObjects()
    {
        // The root is created only if none is assigned, so several crosshairs can share one.
        if (parentElement == null)
        {
            GameObject parentGameObject = new GameObject("Crosshairs");
            parentElement = parentGameObject.AddComponent<UI_RootElement>();
        }

        // Create crosshair overlay.
        if (UIElement == null)
        {
            UIElement = gameObject.AddComponent<UI_Element>();
        }

        UIElement.Anchor = UI_Element.AnchorCorner.MIDDLE_CENTER;

        // Create crosshair element.
        if (staticReticleGO != null)
        {
            return;
        }

        boomReticleElements.Clear();
        foreach (Texture reticle in BloomReticles)
        {
            GameObject crosshairElement = new GameObject("BloomReticle");
            crosshairElement.AddComponent<GUITexture>();
            crosshairElement.GetComponent<GUITexture>().texture = reticle;
            // With a legacy GUITexture at zero scale, pixelInset sets the on-screen size in
            // pixels.
            crosshairElement.transform.localScale = Vector3.zero;

            UI_Element uiReticle = crosshairElement.AddComponent<UI_Element>();

            UIElement.AddChild(uiReticle);

            // This centres the texture on its anchor. For example, a 32×16 texture gets an inset
            // of (-16, -8, 32, 16).
            float pixelMinX = -(reticle.width * 0.5f);
            float pixelMinY = -(reticle.height * 0.5f);

            Rect insetRect = new Rect(pixelMinX, pixelMinY, reticle.width, reticle.height);
            uiReticle.GetComponent<GUITexture>().pixelInset = insetRect;

            boomReticleElements.Add(uiReticle);
        }

        staticReticleGO = new GameObject("StaticReticle");
        staticReticleGO.AddComponent<GUITexture>();
        staticReticleGO.GetComponent<GUITexture>().texture = StaticReticle;
        staticReticleGO.layer = LayerMask.NameToLayer("Hud");

        staticReticleElement = staticReticleGO.AddComponent<UI_Element>();

        UIElement.AddChild(staticReticleElement);

        float pixelMinX2 = -(StaticReticle.width * 0.5f);
        float pixelMinY2 = -(StaticReticle.height * 0.5f);

        Rect staticRect = new Rect(pixelMinX2, pixelMinY2, StaticReticle.width, StaticReticle.height);
        staticReticleGO.GetComponent<GUITexture>().pixelInset = staticRect;

        staticReticleGO.transform.localScale = Vector3.zero;

        // Setup hierarchy.
        parentElement.AddChild(UIElement);
    }

    public void FixedUpdate()
    {
        // While airborne, the target is held at the jump level and the delay timer is refreshed
        // every step, so recovery cannot start mid-air.
        if (isPlayerJumping)
        {
            targetSpread = weapon.Settings.SpreadTargetJumping.GetValue();
            lastBloomActionTime = Time.time;
        }

        if (targetSpread > spreadAmount)
        {
            // Inside FixedUpdate, Time.deltaTime gives the fixed step, so growth is SpreadRate
            // units per second, capped at the target.
            spreadAmount += weapon.Settings.SpreadRate.GetValue()* Time.deltaTime;

            if (spreadAmount > targetSpread)
            {
                spreadAmount = targetSpread;
            }
        }

        float minBloomRadius = weapon.Settings.SpreadDegreesMin.GetValue();
        if (spreadAmount > minBloomRadius)
        {
            float delay = weapon.Settings.SpreadRecoveryDelay.GetValue();
            float fireingRate = weapon.Settings.SpreadRecoveryRate.GetValue();
            float walkingRate = weapon.Settings.SpreadRecoveryRateWalking.GetValue();

            if (Time.time - lastBloomActionTime > delay)
            {
                // Moving the target below the current spread stops the growth branch from pushing
                // the spread back up on the next step.
                targetSpread = spreadAmount - 2f;

                switch (activeRecoveryRate)
                {
                    case RecoverRate.Fireing:
                        spreadAmount -= fireingRate * Time.deltaTime;

                        float timeSinceFireAction = Time.time - lastFireActionTime;
                        float fireDelay;

                        // This is three shot intervals, capped at one second. At 10 shots per
                        // second it is 0.3 s; at 0.25 it would be 12 s, cut to 1.
                        fireDelay = 1f / weapon.Settings.ShotsPerSecond.GetValue()* 3f;
                        fireDelay = Mathf.Min(1f, fireDelay);

                        // Epsilon.
                        if (spreadAmount - minBloomRadius < 0.01f ||
                            timeSinceFireAction > fireDelay)
                        {
                            activeRecoveryRate = RecoverRate.Walking;
                        }
                        break;

                    case RecoverRate.Walking:
                        spreadAmount -= walkingRate * Time.deltaTime;
                        break;
                }
            }
        }

        // Clamp the spread amount
        spreadAmount = Mathf.Max(spreadAmount, minBloomRadius);

        if (BloomReticles.Count == 0)
        {
            return;
        }

        // Update the bloom reticle position.
        Vector2 vec = new Vector2(0, BloomReticles[0].height * 0.5f + spreadAmount - 0.5f);
        float bloomDegrees = weapon.Settings.BloomReticleDegreesOffset.GetValue();
        foreach (UI_Element reticle in boomReticleElements)
        {
            Vector2 pos = MathUtilities.RotateVector(bloomDegrees, vec);
            reticle.X = pos.x;
            reticle.Y = pos.y;

            // Each later reticle is turned one more step. For example, an offset of 0 and a step
            // of 90 give angles of 0, -90, -180 and -270.
            bloomDegrees -= weapon.Settings.BloomReticleDegrees.GetValue();
        }
    }
}
