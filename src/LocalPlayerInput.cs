/*
 * Turns input queries into per-frame player intents. Most properties read the input manager on
 * each access, while fire, sprint and scroll delta are resolved once per Update and cached, so
 * Update must run each frame before those are read. Fire and sprint share one state, so they are
 * never active together.
 */
using Twitch;
using UnityEngine;

public class LocalPlayerInput
{
	/// <summary>
	/// Fire_Requested marks the first Update of a fire press; Fire_Held marks every later one.
	/// </summary>
	private enum FireOrSprint
	{
		None,
		Fire_Requested,
		Fire_Held,
		Sprint
	}

	private FireOrSprint currentFireOrSprint;

	private bool grenadeThrowRequested;

	public float MouseX
	{
		get
		{
			return InputManager.AdjustedMouseX;
		}
	}

	public float MouseY
	{
		get
		{
			return InputManager.AdjustedMouseY;
		}
	}

	public bool CrouchHeld
	{
		get
		{
			return InputManager.GetButton(KeyId.Crouch);
		}
	}

	public bool CrouchPressed
	{
		get
		{
			return InputManager.GetButtonDown(KeyId.Crouch);
		}
	}

	public bool SprintHeld
	{
		get
		{
			return currentFireOrSprint == FireOrSprint.Sprint;
		}
	}

	public bool JumpRequested
	{
		get
		{
			return InputManager.GetButtonDown(KeyId.Jump);
		}
	}

	public bool AimRequested
	{
		get
		{
			return InputManager.GetButtonDown(KeyId.Aim);
		}
	}

	public bool AimHeld
	{
		get
		{
			return InputManager.GetButton(KeyId.Aim);
		}
	}

	public bool FireRequested
	{
		get
		{
			return currentFireOrSprint == FireOrSprint.Fire_Requested;
		}
	}

	public bool FireHeld
	{
		get
		{
			return currentFireOrSprint == FireOrSprint.Fire_Requested || currentFireOrSprint == FireOrSprint.Fire_Held;
		}
	}

	public bool ReloadRequested
	{
		get
		{
			return InputManager.GetButtonDown(KeyId.Reload);
		}
	}

	public float CycleWeaponDelta
	{
		get;
		private set;
	}

	public bool QuickMeleeRequested
	{
		get
		{
			return InputManager.GetButtonDown(KeyId.QuickMelee);
		}
	}

	/// <summary>
	/// Checks in priority order special, melee, secondary, primary, so if two equip keys go down in
	/// one frame the earlier one wins.
	/// </summary>
	public WeaponSlots? RequestedWeaponSlot
	{
		get
		{
			if (InputManager.GetButtonDown(KeyId.EquipSpecialWeapon))
			{
				return WeaponSlots.SpecialWeapon;
			}
			if (InputManager.GetButtonDown(KeyId.EquipMeleeWeapon))
			{
				return WeaponSlots.MeleeWeapon;
			}
			if (InputManager.GetButtonDown(KeyId.EquipSecondaryWeapon))
			{
				return WeaponSlots.SecondaryWeapon;
			}
			if (InputManager.GetButtonDown(KeyId.EquipPrimaryWeapon))
			{
				return WeaponSlots.PrimaryWeapon;
			}
			return null;
		}
	}

	public bool TogglePrimarySecondaryRequested
	{
		get
		{
			return InputManager.GetButtonDown(KeyId.TogglePrimarySecondary);
		}
	}

	/// <summary>
	/// The latched flag stays true until outside code assigns false.
	/// </summary>
	public bool GrenadeThrowRequested
	{
		get
		{
			return grenadeThrowRequested || InputManager.GetButtonDown(KeyId.ThrowGrenade);
		}
		set
		{
			grenadeThrowRequested = value;
		}
	}

	public void Update()
	{
		UpdateFireAndSprintState();
		CycleWeaponDelta = InputManager.ScrollWheelDelta;
	}

	private void UpdateFireAndSprintState()
	{
		// A new fire press wins over a new sprint press in the same frame.
		bool buttonDown = InputManager.GetButtonDown(KeyId.Fire);
		if (buttonDown)
		{
			currentFireOrSprint = FireOrSprint.Fire_Requested;
			return;
		}
		bool buttonDown2 = InputManager.GetButtonDown(KeyId.Sprint);
		if (buttonDown2)
		{
			currentFireOrSprint = FireOrSprint.Sprint;
			return;
		}
		// Fire_Requested lasts a single Update.
		bool flag = currentFireOrSprint == FireOrSprint.Fire_Requested || currentFireOrSprint == FireOrSprint.Fire_Held;
		if (flag)
		{
			if (!InputManager.GetButton(KeyId.Fire))
			{
				currentFireOrSprint = FireOrSprint.None;
			}
			else
			{
				currentFireOrSprint = FireOrSprint.Fire_Held;
			}
		}
		// A sprint key still held when fire ends does not start sprint without a fresh press.
		bool button = InputManager.GetButton(KeyId.Sprint);
		if (currentFireOrSprint == FireOrSprint.Sprint && !button)
		{
			currentFireOrSprint = FireOrSprint.None;
		}
		// Example: fire held, then sprint pressed gives Sprint; sprint released with fire still
		// down gives None, then Fire_Held here, so FireRequested is not raised.
		bool button2 = InputManager.GetButton(KeyId.Fire);
		if (currentFireOrSprint == FireOrSprint.None && button2)
		{
			currentFireOrSprint = FireOrSprint.Fire_Held;
		}
	}
}
