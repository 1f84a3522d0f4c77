/*
 * Holds a bot's input state, which code sets through public fields and properties instead of
 * reading it from devices. Fire and sprint share a single state value, so they can never both be
 * active, and Update advances that value from the four InputManagerGetButton flags. Reload, quick
 * melee, weapon toggle, grenade and weapon-slot requests are one-shot: the first read returns the
 * request and clears it.
 */
using UnityEngine;

public class BotPlayerInput
{
    /// <summary>
    /// A single value carries both fire and sprint, which is what makes them mutually exclusive.
    /// </summary>
    private enum FireOrSprint { None, Fire_Requested, Fire_Held, Sprint }
    private FireOrSprint currentFireOrSprint = FireOrSprint.None;

    public float MouseX { get; set; }
    public float MouseY { get; set; }
    public bool CrouchHeld { get; set; }
    public bool SprintHeld { get { return currentFireOrSprint == FireOrSprint.Sprint; } }
    public bool JumpRequested { get; set; }
    public bool AimRequested { get; set; }
    public bool AimHeld { get; set; }
    public bool FireRequested { get { return currentFireOrSprint == FireOrSprint.Fire_Requested; } }
	/// <summary>
	/// Fire_Requested counts as held as well, so the first firing tick reports both FireRequested
	/// and FireHeld.
	/// </summary>
	public bool FireHeld { get { return currentFireOrSprint == FireOrSprint.Fire_Requested || currentFireOrSprint == FireOrSprint.Fire_Held; } }
    public bool ReloadRequested
    {
        get
        {
            // Reading this getter consumes the request, so only the first reader sees true, and
            // any extra read, such as logging, also clears it.
            if (_reloadRequested)
            {
                _reloadRequested = false;
                return true;
            }
            return false;
        }
        set { _reloadRequested = value; }
    }
    public float CycleWeaponDelta { get; private set; }
    public bool QuickMeleeRequested
    {
        get
        {
            if (_quickMeleeRequested)
            {
                _quickMeleeRequested = false;
                return true;
            }
            return false;
        }
        set { _quickMeleeRequested = value; }
    }
    public Twitch.WeaponSlots RequesteChangedWeaponSlot { get; set; }
    public Twitch.WeaponSlots? RequestedWeaponSlot
    {
        get
        {
            // A matching slot is returned and then reset to None. Any other value returns null and
            // is left in place.
            if (RequesteChangedWeaponSlot == Twitch.WeaponSlots.M1)
            {
                RequesteChangedWeaponSlot = Twitch.WeaponSlots.None;
                return Twitch.WeaponSlots.M1;
            }
            if (RequesteChangedWeaponSlot == Twitch.WeaponSlots.MeleeWeapon)
            {
                RequesteChangedWeaponSlot = Twitch.WeaponSlots.None;
                return Twitch.WeaponSlots.MeleeWeapon;
            }
            if (RequesteChangedWeaponSlot == Twitch.WeaponSlots.SecondaryWeapon)
            {
                RequesteChangedWeaponSlot = Twitch.WeaponSlots.None;
                return Twitch.WeaponSlots.SecondaryWeapon;
            }
            if (RequesteChangedWeaponSlot == Twitch.WeaponSlots.PrimaryWeapon)
            {
                RequesteChangedWeaponSlot = Twitch.WeaponSlots.None;
                return Twitch.WeaponSlots.PrimaryWeapon;
            }

            return null;
        }
    }
    public bool TogglePrimarySecondaryRequested
    {
        get
        {
            if (_togglePrimarySecondaryRequested)
            {
                _togglePrimarySecondaryRequested = false;
                return true;
            }
            return false;
        }
        set { _togglePrimarySecondaryRequested = value; }
    }
    public bool GrenadeThrowRequested
    {
        get
        {
            if (grenadeThrowRequested)
            {
                grenadeThrowRequested = false;
                return true;
            }
            return false;
        }
        set { grenadeThrowRequested = value; }
    }

    private bool _reloadRequested;
    private bool _quickMeleeRequested;
    private bool _togglePrimarySecondaryRequested;
    private bool grenadeThrowRequested;

    /// <summary>
    /// The caller sets these flags, and Update reads them without ever clearing them. A Down flag
    /// left true therefore keeps the state at Fire_Requested or Sprint on every call.
    /// </summary>
    public bool InputManagerGetButtonDown_Fire = false;
    public bool InputManagerGetButtonDown_Sprint = false;
    public bool InputManagerGetButtonHeld_Fire = false;
    public bool InputManagerGetButtonHeld_Sprint = false;

    public void Update()
    {
        UpdateFireAndSprintState();
    }

    private void UpdateFireAndSprintState()
    {
        bool fireButtonDown = InputManagerGetButtonDown_Fire;

        // A fire press wins over a sprint press, and each press returns at once without checking
        // the held flags.
        if (fireButtonDown)
        {
            currentFireOrSprint = FireOrSprint.Fire_Requested;
            return;
        }

        bool sprintButtonDown = InputManagerGetButtonDown_Sprint;

        if (sprintButtonDown)
        {
            currentFireOrSprint = FireOrSprint.Sprint;
            return;
        }

        // After a press, active fire drops to Fire_Held while the fire button is held and to None
        // once it is released.
        bool fireActive = currentFireOrSprint == FireOrSprint.Fire_Requested || currentFireOrSprint == FireOrSprint.Fire_Held;

        if (fireActive)
        {
            bool fireButtonHeld = InputManagerGetButtonHeld_Fire;

            if (!fireButtonHeld)
                currentFireOrSprint = FireOrSprint.None;
            else
                currentFireOrSprint = FireOrSprint.Fire_Held;
        }

        bool sprintButtonHeld = InputManagerGetButtonHeld_Sprint;

        // Sprint lasts only while its held flag stays set.
        if (currentFireOrSprint == FireOrSprint.Sprint && !sprintButtonHeld)
        {
            currentFireOrSprint = FireOrSprint.None;
        }

        bool fireMouseDown = InputManagerGetButtonHeld_Fire;

        // Holding fire with nothing active starts Fire_Held directly, never Fire_Requested. For
        // example, a sprint whose held flag clears while fire is held becomes None and then
        // Fire_Held within the same call.
        if (currentFireOrSprint == FireOrSprint.None && fireMouseDown)
        {
            currentFireOrSprint = FireOrSprint.Fire_Held;
        }
    }
}
