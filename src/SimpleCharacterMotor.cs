using UnityEngine;

/// <summary>
/// The local player's motor: its velocity under gravity, sprint stamina, and slowdowns from hits.
/// </summary>
public class SimpleCharacterMotor : MonoBehaviour
{
	public float CurrentStamina { get; private set; }
	public float CurrentSlowdownMultiplier { get; private set; } = 1f;
	public float CurrentSlowdownSeconds { get; private set; }
	public bool IsCrouching { get; set; }
	public bool IsJumping { get; set; }

	CharacterController controller;
	Vector3 velocity;
	bool isSprinting;

	AugmentedPlayerSettings Settings
	{
		get { return LocalPlayer.Instance != null ? LocalPlayer.Instance.Settings : null; }
	}

	// Sprinting cannot start in the air or below the stamina a sprint needs.
	public bool IsSprinting
	{
		get { return isSprinting; }
		set
		{
			if (value && !isSprinting && (IsAirborn || (Settings != null && CurrentStamina < Settings.StaminaRequiredToSprint.GetValue())))
			{
				return;
			}
			isSprinting = value;
		}
	}

	public bool IsAirborn
	{
		get { return controller != null ? !controller.isGrounded : IsJumping; }
	}

	public bool IsMoving
	{
		get { return new Vector3(velocity.x, 0f, velocity.z).magnitude > 0.01f; }
	}

	private void Awake()
	{
		controller = GetComponent<CharacterController>();
	}

	public void ResetStamina()
	{
		CurrentStamina = Settings != null ? Settings.StaminaMax.GetValue() : 0f;
	}

	// A new slowdown is taken only when none is running and it is stronger than the stored one.
	public void DoImpactSlowdown(float slowdownMultiplier, float slowdownSeconds)
	{
		if (CurrentSlowdownSeconds <= 0f && slowdownMultiplier < CurrentSlowdownMultiplier)
		{
			CurrentSlowdownMultiplier = slowdownMultiplier;
			CurrentSlowdownSeconds = slowdownSeconds;
		}
	}

	// Replaces the velocity, e.g. a jump pad's launch; an upward velocity takes the player off the ground.
	public void SetVelocity(Vector3 vel)
	{
		velocity = vel;
		if (vel.y > 0f)
		{
			IsJumping = true;
		}
	}

	private void FixedUpdate()
	{
		float dt = Time.fixedDeltaTime;
		AugmentedPlayerSettings settings = Settings;
		if (settings != null)
		{
			float staminaMax = settings.StaminaMax.GetValue();
			if (isSprinting)
			{
				CurrentStamina -= settings.StaminaUsageRate.GetValue() * dt;
				if (CurrentStamina <= 0f)
				{
					CurrentStamina = 0f;
					isSprinting = false;
				}
			}
			else if (CurrentStamina < staminaMax)
			{
				CurrentStamina = Mathf.Min(CurrentStamina + settings.StaminaRegenRate.GetValue() * dt, staminaMax);
			}
			velocity.y -= settings.Gravity.GetValue() * dt;
		}

		CurrentSlowdownSeconds = Mathf.Max(CurrentSlowdownSeconds - dt, 0f);
		if (CurrentSlowdownSeconds <= 0f)
		{
			CurrentSlowdownMultiplier = 1f;
		}

		if (controller != null)
		{
			controller.Move(velocity * dt);
			if (controller.isGrounded)
			{
				IsJumping = false;
				velocity = Vector3.zero;
			}
		}
	}
}
