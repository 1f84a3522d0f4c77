using UnityEngine;

/// <summary>
/// Holds and drives the crosshair of a bot's weapon
/// </summary>
public partial class BotWeaponReticle : MonoBehaviour
{
    /// <summary>
    /// Gets the current spread of this crosshair.  Used when firing to interpolate crosshair position linearly.
    /// </summary>
    public float CurrentSpread
    {
        get
        {
            if (crosshair == null)
            {
                return 0f;
            }
            return crosshair.SpreadAmount;
        }
    }
    
    /// <summary>
    /// Gets the pixel to bloom ratio of the active crosshair
    /// </summary>
    public float BloomScale
    {
        get
        {
            if (crosshair == null)
            {
                return 0f;
            }
            return crosshair.PixelToBloomRatio;
        }
    }

    /// <summary>
    /// Sets the hovering state of the crosshair
    /// </summary>
    public bool IsHovering { set { if (crosshair != null) { crosshair.IsHovering = value; } } }

    /// <summary>
    /// True if the reticle is visible
    /// </summary>
    public bool IsVisible
    {
        get { return isVisible; }
        set
        {
            // Repeated sets with the same value are ignored and are not passed on to the
            // crosshair.
            if (isVisible == value)
            {
                return;
            }

            // The flag is kept even with no crosshair yet, so the value is held before the
            // crosshair exists.
            isVisible = value;

            if (crosshair != null)
            {
                crosshair.IsVisible = value;
            }
        }
    }

    public void Reset()
    {
        if (crosshair == null)
        {
            return;
        }
        crosshair.Reset();
    }

    /// <summary>
    /// A null weapon or one with no prefab leaves the current state untouched.
    /// </summary>
    public void InitializeCrosshair(BotWeaponScript weaponScript)
    {
        if (weaponScript == null || weaponScript.CrosshairPrefab == null)
        {
            return;
        }

        currentWeapon = weaponScript;
        // The crosshair is built only once; later calls only initialize it again for the new
        // weapon.
        if (crosshair == null)
        {
            // The prefab is instantiated just to copy its Crosshair data into a plain
            // BotCrosshair, then destroyed at once.
            GameObject instance = Instantiate(weaponScript.CrosshairPrefab);
            Crosshair prefabCrosshair = instance.GetComponent<Crosshair>();
            crosshair = new BotCrosshair();
            crosshair.CopyDataFromCrosshair(prefabCrosshair);
            DestroyImmediate(instance);
        }
        crosshair.Initialize(weaponScript);
    }

    public void FixedUpdate()
    {
        if (crosshair != null)
        {
            crosshair.DoFixedUpdate();
        }
    }

    public void PerformAction(CrosshairAction action)
    {
        if (crosshair != null)
        {
            crosshair.PerformAction(action);
        }
    }

    /// <summary>
    /// Only creates the crosshair when none exists; an existing one keeps its current weapon.
    /// </summary>
    public void ShowCrosshair(BotWeaponScript weaponScript)
    {
        IsVisible = true;
        if (crosshair == null)
            InitializeCrosshair(weaponScript);
    }
}
