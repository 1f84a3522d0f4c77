/*
 * Places a nameplate over a bound player on each update: it projects a point above the capsule, or
 * above the spine once the player is dead, and sets the player's silhouette scale by distance. In
 * pwn mode, set by SetPwnable, the point is clamped toward the screen center and a countdown fill
 * is shown. Otherwise the name shows only in range, while looked at, or briefly afterwards if
 * still in sight. Bind supplies the player, collider and color callback.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using IxroNix;

public partial class WorldOverlayNameplate : WorldOverlayBase
{
	public WorldOverlayNameplate()
	{
		// Starting these true lets the SetNameVisible(false) and SetPwnVisible(false) calls in
		// Awake pass their change checks and actually deactivate the roots.
		isNameVisible = true;
		isPwnVisible = true;
		isHostile = true;
	}

	public Player Player
	{
		get
		{
			return player;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		lookAtLayerMask = 1 << LayerMask.NameToLayer("Weapon");
		lookAtLayerMask |= 1 << LayerMask.NameToLayer("Hud");
		lookAtLayerMask |= 1 << LayerMask.NameToLayer("Ignore Raycast");
		// Once inverted, the mask hits every layer except Weapon, Hud and Ignore Raycast.
		lookAtLayerMask = ~lookAtLayerMask;
		SetNameVisible(false);
		SetPwnVisible(false);
		directionArrowRoot.gameObject.SetActive(false);
	}

	public void Bind(Player player, Func<Color> color)
	{
		this.player = player;
		playerCapsule = this.player.GetComponentInChildren<CapsuleCollider>();
		nameText.text = player.AccountName;
		funcColor = color;
		UpdateHealthAndArmor();
	}

	public override void UpdatePositionAndVisibility(Camera mainCamera, RectTransform bounds)
	{
		if (player == null || player.SpineTransform == null)
		{
			return;
		}
		Vector3 position = mainCamera.transform.position;
		Vector3 vector = (!Player.IsDead) ? playerCapsule.transform.position : Player.SpineTransform.position;
        if (GameSession.Instance.IsOfflineSession)
        {
            vector.y += ((!Player.IsDead) ? 1.95f : 0.75f);
        }
        else
        {
            vector.y += ((!Player.IsDead) ? 0.95f : 0.75f);
        }
		bool flag;
		Vector3 screenPoint = GetAdjustedScreenPoint(mainCamera, vector, out flag);
		bool isHostile = player.IsHostile;
		if (isHostile != this.isHostile)
		{
			SetIsHostile(isHostile);
		}
        float targetMax = isHostile ? SILHOUETTE_MAX_RANGE : SILHOUETTE_MAX_RANGE_FRIENDLY;
		// The scale is 1 up to one unit short of the range, fades linearly over that last unit,
		// and is 0 beyond it.
		float silhouetteScale = Mathf.Clamp(targetMax - (vector - position).magnitude, 0f, 1f);
		player.UpdateSilhouetteScale(silhouetteScale);
		if (isPwnable)
		{
			float t = 1f;
			ConstrainToCenter(bounds, mainCamera, ref screenPoint);
			SetPwnVisible(true);
			SetNameVisible(false);
			pwnIcon.color = pwnIcon.color.SetAlpha((!player.IsInPwnRange) ? 0.5f : 1f);
			// A negative duration keeps the fill full with no countdown.
			if (pwnPromptDuration < 0f)
			{
				t = 1f;
			}
			else
			{
				// For example, start 10, duration 4 and now 11 give 0.25 elapsed and a fill of
				// 0.75. Once the countdown completes, or if the local player dies, SessionUIRoot
				// is told the pwn state ended.
				float num = Mathf.Clamp01((Time.time - pwnPromptStart) / pwnPromptDuration);
				t = 1f - num;
				if (Mathf.Approximately(num, 1f) || LocalPlayer.Instance.IsDead)
				{
					PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnPlayerPwnState(player, false, -1f);
				}
			}
			pwnFill.fillAmount = t;
		}
		else
		{
			if (!flag)
			{
				SetNameVisible(false);
				return;
			}
			Vector3 vector2 = playerCapsule.transform.TransformPoint(playerCapsule.center) - mainCamera.transform.position;
			if (vector2.sqrMagnitude > NAMEPLATE_MAX_RANGE_SQR)
			{
				SetNameVisible(false);
				return;
			}
			float maxDistance = vector2.magnitude + 2f;
			RaycastHit raycastHit;
			bool lookingAtPlayer = false;
			// Looking straight at the player keeps the name up for 1 s more if hostile and 2 s if
			// friendly.
			if (Physics.Raycast(position, mainCamera.transform.forward, out raycastHit, maxDistance, lookAtLayerMask) && raycastHit.collider == playerCapsule.GetComponent<Collider>())
			{
				visibleUntill = Time.time + (this.isHostile ? 1f : 2f);
				lookingAtPlayer = true;
				player.UpdateSilhouetteScale(1f);
			}
			if (!lookingAtPlayer)
			{
				// Otherwise the name stays only if it is already shown, its timer is still
				// running, and no other collider blocks the ray toward the capsule.
				if (visibleUntill <= Time.time || !isNameVisible)
				{
					SetNameVisible(false);
					return;
				}
				if (Physics.Raycast(position, vector2, out raycastHit, maxDistance) && raycastHit.collider != playerCapsule.GetComponent<Collider>())
				{
					SetNameVisible(false);
					return;
				}
			}
			SetPwnVisible(false);
			SetNameVisible(true);
		}
		Vector2 b;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(localTransform.parent as RectTransform, screenPoint, PrefabSingletonBehaviour<SessionUIRoot>.Instance.UICamera, out b);
		localTransform.localPosition = b;
	}

	public void UpdateHealthAndArmor()
	{
		hpFill.fillAmount = Mathf.Clamp01((float)Player.Health / (float)Player.FullHealth);
		// Armor is normalized by full health, not by a separate maximum.
		hpArmorFill.fillAmount = Mathf.Clamp01((float)Player.Armor / (float)Player.FullHealth);
	}

	public void UpdateName()
	{
		nameText.text = player.AccountName;
	}

	public void SetPwnable(bool state, float time)
	{
		// Only transitions act, so the countdown start is recorded once each time pwn mode is
		// entered.
		if (state == isPwnable)
		{
			return;
		}
		isPwnable = state;
		if (!isPwnable)
		{
			SetPwnVisible(false);
			SetNameVisible(false);
		}
		else
		{
			pwnPromptStart = Time.time;
			pwnPromptDuration = time;
		}
	}

	private void SetPwnVisible(bool state)
	{
		if (state == isPwnVisible)
		{
			return;
		}
		isPwnVisible = state;
		pwnRoot.SetActive(isPwnVisible);
		if (!isPwnVisible)
		{
			directionArrowRoot.gameObject.SetActive(false);
		}
	}

	private void SetNameVisible(bool state)
	{
		if (state == isNameVisible)
		{
			return;
		}
		isNameVisible = state;
		if (!isNameVisible)
		{
			// Resetting the timer means the name needs a fresh look to reappear.
			visibleUntill = -1f;
		}
		nameRoot.SetActive(isNameVisible);
	}

	private void SetIsHostile(bool state)
	{
		if (state == isHostile)
		{
			return;
		}
		isHostile = state;
		nameText.color = nameText.color.SetRGB(funcColor());
		hpFill.color = hpFill.color.SetRGB(funcColor());
	}
}
