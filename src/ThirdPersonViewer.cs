/*
 * Runs a third-person view of the local player during a pwn and after death, using a separate body
 * (PwnBody) that Init creates and every later call relies on. StartPwnView or StartDeathCam
 * enables the component, saves the main camera's field of view and near clip, and shows the body
 * at the player's spot. FixedUpdate then orbits the camera around the body, polls pwn progress and
 * input to end a pwn, and once isPwning and isDeathCam are both false eases the camera back to the
 * gun camera. When that ease reaches 1, DestroyView restores the camera, hides the body and
 * disables the component.
 */
using System.Collections.Generic;
using UnityEngine;
using Twitch.DataContracts.GameServer;
using ZALDATEC;

public partial class ThirdPersonViewer : MonoBehaviour
{
	/// <summary>
	/// Longest orbit distance; a raycast against level geometry can shorten it each tick.
	/// </summary>
	public float CameraDistance = 4;
	public float CameraFOV = 45;
	/// <summary>
	/// Radians, since Update clamps pwnCameraVerticalAngle against these after adding Deg2Rad times
	/// mouse movement.
	/// </summary>
	public float CameraMinVerticalAngle;
	public float CameraMaxVerticalAngle;
	public float CameraMinHorizontalAngle;
	public float CameraMaxHorizontalAngle;
	/// <summary>
	/// The horizontal starting angles are multiplied by Mathf.PI when used (0.5 gives π/2 radians);
	/// the vertical ones are used as radians directly.
	/// </summary>
	public float DeathStartingVerticalAngle;
	public float DeathStartingHorizontalAngle;
	public float PwnStartingVerticalAngle;
	public float PwnStartingHorizontalAngle;
	public float CameraNearClipPlane;
	/// <summary>
	/// Local camera position that DestroyView puts back.
	/// </summary>
	private Vector3 m_DefaultCameraPos;
	private int m_LayerMask;
	private Vector3 m_StartingCameraPos;
	private RemotePlayer killer;
	private bool aimAtKiller;
	/// <summary>
	/// -1 means no earlier distance, so the first tick skips distance smoothing.
	/// </summary>
	private float lastDistance = -1;
	private string killerWeapon = "";

	public string KillerWeapon
	{
		get
		{
			return killerWeapon;
		}

		set
		{
			killerWeapon = value;
		}
	}

	// Use this for initialization
	public void Awake()
	{
		// Stays disabled until StartPwnView or StartDeathCam, so Update and FixedUpdate do nothing
		// before then.
		enabled = false;
		m_LayerMask = 1 << LayerMask.NameToLayer("dynamic objects");
		m_LayerMask |= 1 << LayerMask.NameToLayer("Ragdoll");
		m_LayerMask |= 1 << LayerMask.NameToLayer("Skybox");
		// The three layers are collected and then inverted, so the camera raycast hits every layer
		// except these.
		m_LayerMask = ~m_LayerMask;
	}

	public void Init(List<string> pwnIds)
	{
		createBody();
		PwnBody.SetPwnLoadout(pwnIds);
	}

	// Update is called once per frame
	public void Update()
	{
		// Only the vertical angle is clamped; the horizontal angle can grow without bound because
		// it only feeds cos and sin.
		if (isPwning || isDeathCam)
		{
			if (SessionUIRoot.AllowThirdPersonLookInput)
			{
				pwnCameraHorizontalAngle += Mathf.Deg2Rad * InputManager.AdjustedMouseX;
				pwnCameraVerticalAngle += Mathf.Deg2Rad * InputManager.AdjustedMouseY;

				if (pwnCameraVerticalAngle > CameraMaxVerticalAngle)
				{
					pwnCameraVerticalAngle = CameraMaxVerticalAngle;
				}
				if (pwnCameraVerticalAngle < CameraMinVerticalAngle)
				{
					pwnCameraVerticalAngle = CameraMinVerticalAngle;
				}


			}
		}
	}

	public void FixedUpdate()
	{
		// Lets the death-cam branch below point the camera away from the killer.
		if (isDeathCam)
		{
			aimAtKiller = true;
		}
		// grab progress if necessary
		if (isPwning && !isDeathCam)
		{
			// A progress of -1 means the pwn completed.
			var progress = PwnBody.GetPwnProgress();

			// abort if there is movement
			var isDoingAction = InputManager.GetButton(KeyId.Fire) ||
				InputManager.GetButtonDown(KeyId.Jump) ||
				InputManager.GetButtonDown(KeyId.Crouch) ||
				InputManager.GetButtonDown(KeyId.ThrowGrenade) ||
				(InputManager.AdjustedMovementX != 0 || InputManager.AdjustedMovementY != 0) && SessionUIRoot.AllowMovementInput;

			// all chat to close while in third person view
			isDoingAction &= !SessionUIRoot.Instance.Chat.IsTakingInput;

			// The player dying also ends the pwn, but only progress -1 counts as success, so death
			// takes the cancel path.
			var isOver = LocalPlayer.Instance.IsDead || progress == -1;
			if (CanAbortPwn && isDoingAction && SessionUIRoot.AllowThirdPersonLookInput)
			{
				isOver = true;
			}

			if (isOver)
			{
				var succeeded = progress == -1;

				StopPwnAnim(succeeded);

				if (succeeded && (GameSession.Instance.IsAISession || GameSession.Instance.IsTdAISession))
				{
					AiScoreManager.Instance.UpdateScoreBoardPwns(LocalPlayer.Instance.ServerId);
				}
			}
			else
			{
				SessionUIRoot.Instance.OnLocalPwnProgress(progress);
			}
		}

		// A ragdoll body is moved by physics, so it is only pinned to the player while it is
		// animated.
		if (!PwnBody.AnimationComponent.IsRagdoll)
		{
			PwnBody.transform.rotation = LocalPlayer.Instance.transform.rotation;
			PwnBody.transform.position = LocalPlayer.Instance.transform.position;
		}
		if (isPwning || isDeathCam)
		{
			MainCamera.enabled = true;
			LocalPlayer.Instance.PlayerAnimation.IsVisible = false;
			LocalPlayer.Instance.EquippedWeapon.IsVisible = false;

			// Spherical angles to a direction: vertical 0 and horizontal 0 give (1,0,0), and
			// vertical π/2 gives (0,1,0).
			var rayDirection = new Vector3(
				Mathf.Cos(pwnCameraVerticalAngle) * Mathf.Cos(pwnCameraHorizontalAngle),
				Mathf.Sin(pwnCameraVerticalAngle),
				Mathf.Cos(pwnCameraVerticalAngle) * Mathf.Sin(pwnCameraHorizontalAngle));

			// During the death cam the target follows the spine, because the body root does not
			// follow a ragdoll; it sits 0.5 above the spine, or 1.0 above the body root during a
			// pwn.
			var lookAtPos = new Vector3(0, .5f, 0) + (isDeathCam ? PwnBody.SpineTransform.position : (PwnBody.transform.position + new Vector3(0, .5f, 0)));
			var cameraPos = lookAtPos;
			if (isDeathCam && aimAtKiller && killer != null)
			{
				// The direction runs from the killer through the body, so the camera sits on the
				// far side and the killer shows behind the body.
				rayDirection = (lookAtPos - killer.transform.position).normalized;
			}
			else
			{
				// Orbit angles are relative to the player's facing.
				rayDirection = LocalPlayer.Instance.transform.TransformDirection(rayDirection);
			}
			float dist = CameraDistance;
			RaycastHit hit;
			if (Physics.Raycast(lookAtPos, rayDirection, out hit, dist, m_LayerMask))
			{
				if (dist > (hit.distance - .15f))
				{
					// Keeps the camera 0.15 in front of what the ray hit: a hit at 2.0 gives 1.85.
					dist = hit.distance - .15f;
				}
			}

			if (dist > lastDistance && lastDistance > -1)
			{
				// The camera pulls in at once but moves out by 5% of the gap per tick: last 1.0
				// and target 3.0 give 1.1.
				dist = lastDistance + .05f * (dist - lastDistance);
			}
			lastDistance = dist;
			var cameraDirection = rayDirection * dist;

			// Do not let the camera dip lower than the ground (because its cool)
			if (cameraDirection.y < 0)
			{
				// If the offset points downward, the camera is kept level with the look-at point
				// and the point it looks at is raised by half the drop (y of -2 raises it by 1).
				cameraPos.y -= .5f * cameraDirection.y;
				cameraDirection.y = 0;
			}

			// The lerp factor starts at 0 and grows with pwnCameraTweenLerp, so the camera starts
			// where it was and catches up; the ragdoll death cam's 0.01 makes it very slow.
			MainCamera.transform.position = Vector3.Lerp(MainCamera.transform.position, lookAtPos + cameraDirection, specialCameraPositionLerpSpeed * pwnCameraTweenLerp);
			MainCamera.transform.LookAt(cameraPos);

			MainCamera.fieldOfView += pwnCameraTweenLerp * (CameraFOV - MainCamera.fieldOfView);
			// Advancing at 5.0 per second takes the tween from 0 to 1 in 0.2 seconds.
			pwnCameraTweenLerp = Mathf.Min(1.0f, pwnCameraTweenLerp + Time.deltaTime * pwnCameraLerpSpeed);
		}
		else
		{
			// Failsafe to make sure we always destroy the view if we were stuck for some reason. Solves all the null reference exceptions we where getting
			var stuckAndNotDestroyed = MainCamera == null || !MainCamera.enabled || pwnCameraTweenLerp == 1;

			// Ends the ease-out when it is done (tween at 1) or the camera is missing or disabled.
			if (stuckAndNotDestroyed)
			{
				DestroyView();
			}
			else
			{
				// ease along
				var p = easeOutQuart(pwnCameraTweenLerp, 0.0f, 1.0f);
				// Eases from the camera position saved when the pwn or death cam ended toward the
				// gun camera's local position.
				MainCamera.transform.localPosition = Vector3.Lerp(pwnCameraEaseFrom, GunCamera.transform.localPosition, p);
				MainCamera.fieldOfView = pwnCameraFOVEaseFrom + p * (startingFOV - pwnCameraFOVEaseFrom);

				MainCamera.transform.LookAt(GunCamera.transform.position + p * 4 * GunCamera.transform.forward);
				// Slides the body back behind the player by up to one unit as the ease goes on.
				PwnBody.transform.position = LocalPlayer.Instance.transform.position - p * GunCamera.transform.forward;
				pwnCameraTweenLerp = Mathf.Min(1.0f, pwnCameraTweenLerp + Time.deltaTime * pwnCameraLerpSpeed);
			}
		}
	}

	public void UpdateBuffs()
	{
		// Clears the body's buffs first, so a disabled viewer leaves it with none; enabled, it
		// copies the player's active buffs onto the body.
		PwnBody.BuffEffectManager.DisableAllEffects();
		PwnBody.Buffs.ClearBuffs();
		if (enabled)
		{
			foreach (var buff in LocalPlayer.Instance.Buffs.ActiveBuffs.Values)
			{
				if (PwnBody.Buffs.HasBuff(buff.Id))
				{
					continue;
				}

				var applyBuff = new ApplyPlayerBuff();
				applyBuff.BuffId = buff.Id;
				applyBuff.ExpireTime = buff.ExpireTime;
				applyBuff.Flags = buff.Flags;

				PwnBody.Buffs.ProcessApplyPlayerBuff(applyBuff, false);
			}
		}
	}

	public void EndDeathCam()
	{
		if (!isDeathCam)
		{
			return;
		}

		isDeathCam = false;
		isPwning = false;
		// 0.99 with speed 18 finishes the ease in about one fixed step, so the view is torn down
		// on the next tick but one.
		pwnCameraTweenLerp = 0.99f;
		pwnCameraLerpSpeed = 18.0f;
		pwnCameraEaseFrom = MainCamera.transform.localPosition;
		pwnCameraFOVEaseFrom = MainCamera.fieldOfView;
	}

	public void DestroyView()
	{
		// Weapon and arms stay hidden if the player is still dead.
		LocalPlayer.Instance.EquippedWeapon.IsVisible = !LocalPlayer.Instance.IsDead;
		LocalPlayer.Instance.PlayerAnimation.IsVisible = !LocalPlayer.Instance.IsDead;

		MainCamera.enabled = true;
		GunCamera.enabled = true;
		MainCamera.GetComponent<Animation>().enabled = true;
		MainCamera.fieldOfView = startingFOV;
		MainCamera.nearClipPlane = startingNearClip;
		MainCamera.transform.localPosition = m_DefaultCameraPos;

		// Read before isDeathCam is cleared below, so only leaving a pwn re-equips.
		if (!isDeathCam)
		{
			LocalPlayer.Instance.PlayerAnimation.DoEquip(EquipType.QuickEquip);
		}

		isDeathCam = false;
		isPwning = false;

		// Don't overwrite if a pwn anim has already started, but it needs to be an explicit state
		if (LocalPlayer.Instance.PlayerState == PlayerStates.Pwning)
		{
			LocalPlayer.Instance.PlayerState = LocalPlayer.Instance.IsDead ? PlayerStates.Dead : PlayerStates.Alive;
		}

		PwnBody.AnimationComponent.Reset();
		// Parks the body out of sight until it is shown again.
		PwnBody.transform.position = hiddenPosition;
		PwnBody.CharacterMesh.enabled = false;
		killer = null;
		enabled = false;
	}

	public void StopPwnAnim(bool succeeded)
	{
		LoggingUtilities.ExternalLog("StopAnim");
		if (!isPwning)
		{
			return;
		}

		// after an aborted pwn, the jump key needs to be registered IMMEDIATELY so it
		// doesn't wait for the next FixedUpdate - which could be a whole frame away
		if (InputManager.GetButtonDown(KeyId.Jump))
		{
			LocalPlayer.Instance.characterMotor.IsJumping = true;
		}

		// grenade throw should be the next most responsive thing after jumping
		LocalPlayer.Instance.InputController.GrenadeThrowRequested = InputManager.GetButtonDown(KeyId.ThrowGrenade);

		// Restarts the tween from 0 so FixedUpdate's ease-out branch runs from the current camera
		// spot and field of view.
		pwnCameraTweenLerp = 0;
		pwnCameraEaseFrom = MainCamera.transform.localPosition;
		pwnCameraFOVEaseFrom = MainCamera.fieldOfView;
		if (succeeded)
		{
			// feedback to UI (e.g. give players points)
			SessionUIRoot.Instance.OnLocalPwnSucceeded(lastPlayersBeingPwned);

			// 5.0 finishes the ease-out in 0.2 seconds; the cancel path's 8.0 takes 0.125 seconds.
			pwnCameraLerpSpeed = 5.0f;
			if (isPwning)
			{
				LocSoundPack.Instance.PwnCompleted.Play();
			}

			BetaAnalytics.Instance.PrepairAnalyticsData("player_pwn_finished", ProfileManager.Profile.PWNs.Loadout.ActivePwn, null);
			SteamAchivementHandler.Instance.HandleAchivementEvents(SteamAchivementHandler.AchivementEvents.PlayerPwnFinished, null);
		}
		else // broken off or dead
		{
			// feedback to UI (e.g. tally up points or show "locked out!")
			SessionUIRoot.Instance.OnLocalPwnCancelled();

			// cancel server-side lockout
			LocalPlayer.Instance.CancelPwn();

			// nicer transition for cancelled pwn, but a little longer lock-out
			pwnCameraLerpSpeed = 8.0f;

			// Only an alive player's body plays the broken-off ending; a dead one moves on to the
			// death cam below.
			if (!LocalPlayer.Instance.IsDead)
			{
				var action = new UpdateRemotePlayerActions();
				action.Actions.Add(new ServerToRemotePlayer.FinishedPwn(false, new List<int>()));
				PwnBody.ProcessUpdateRemotePlayerActions(action);
			}
		}

		isPwning = false;

		if (LocalPlayer.Instance.IsDead)
		{
			// cameFromPwn keeps the pwn's angles, body and saved camera settings rather than
			// capturing them again.
			StartDeathCam(m_DefaultCameraPos, true);
		}
	}

	/// <summary>
	// Called by LocalPlayer when a pwn is first created on the server
	/// </summary>
	public void StartPwnView(string pwnId, float duration, Vector3 cameraDefaultPosition, string namesBeingPwned)
	{
		// Enables this component and marks the player as pwning before the private overload sets
		// up the camera.
		enabled = true;
		isDeathCam = false;
		isPwning = true;
		lastPlayersBeingPwned = namesBeingPwned;

		LocalPlayer.Instance.PlayerState = PlayerStates.Pwning;

		SessionUIRoot.Instance.OnLocalPwnSetPlayers(lastPlayersBeingPwned);

		var action = new UpdateRemotePlayerActions();
		action.Actions.Add(new ServerToRemotePlayer.PlayPwn(pwnId, duration, new List<int>()));
		PwnBody.ProcessUpdateRemotePlayerActions(action);

		StartPwnView(cameraDefaultPosition);
	}

	private void StartPwnView(Vector3 cameraDefaultPosition)
	{
		m_DefaultCameraPos = cameraDefaultPosition;
		MainCamera = LocalPlayer.Instance.MainCamera;
		MainCamera.enabled = false;
		startingFOV = MainCamera.fieldOfView;
		startingNearClip = MainCamera.nearClipPlane;
		MainCamera.nearClipPlane = CameraNearClipPlane;

		GunCamera = LocalPlayer.Instance.GunCamera;

		// Horizontal start is multiplied by π; vertical is used as given.
		pwnCameraHorizontalAngle = PwnStartingHorizontalAngle * Mathf.PI;
		pwnCameraVerticalAngle = PwnStartingVerticalAngle;
		pwnCameraTweenLerp = 0.0f;
		pwnCameraLerpSpeed = 5.0f;
		specialCameraPositionLerpSpeed = 0.3f;

		EnablePwnBody();
		UpdateBuffs();
	}

	public void StartDeathCam(Vector3 cameraDefaultPosition, bool cameFromPwn)
	{
		enabled = true;
		isDeathCam = true;
		pwnCameraTweenLerp = 0.0f;
		pwnCameraLerpSpeed = 5.0f;
		specialCameraPositionLerpSpeed = 0.3f;

		GunCamera = LocalPlayer.Instance.GunCamera;
		MainCamera = LocalPlayer.Instance.MainCamera;
		MainCamera.enabled = false;
		MainCamera.GetComponent<Animation>().enabled = false;

		// After a pwn the camera's field of view has been tweened toward CameraFOV, so capturing
		// it again would make DestroyView restore the pwn value.
		if (!cameFromPwn)
		{
			pwnCameraHorizontalAngle = DeathStartingHorizontalAngle * Mathf.PI;
			pwnCameraVerticalAngle = DeathStartingVerticalAngle;

			m_DefaultCameraPos = cameraDefaultPosition;
			startingFOV = MainCamera.fieldOfView;
			startingNearClip = MainCamera.nearClipPlane;
			MainCamera.nearClipPlane = .1f;

			LocalPlayer.Instance.PlayerAnimation.IsVisible = false;
			LocalPlayer.Instance.EquippedWeapon.IsVisible = false;

			EnablePwnBody();
		}
		else
		{
			var action = new UpdateRemotePlayerActions();
			action.Actions.Add(new ServerToRemotePlayer.FinishedPwn());
			PwnBody.ProcessUpdateRemotePlayerActions(action);
		}

		PwnBody.BuffEffectManager.DisableAllEffects();
		killer = null;

		// Play the death animation
		if (LocalPlayer.Instance.ObjectIdThatKilledMe == 0)
		{
			// A killer id of 0 gives a ragdoll death, with up to ±1.5 of random velocity added on
			// each axis of every rigidbody.
			PwnBody.EnableRagdoll(true);

			var ragdollRigidbodies = PwnBody.GetComponentsInChildren<Rigidbody>();
			foreach (var rb in ragdollRigidbodies)
			{
				rb.velocity += new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(-1.5f, 1.5f), Random.Range(-1.5f, 1.5f));
			}

			specialCameraPositionLerpSpeed = 0.01f;
		}
		else
		{
			float killerAngle = 0;
			// If the killer is not found it stays null and the angle stays 0.
			if (GameSession.Instance.RemotePlayers.TryGetValue(LocalPlayer.Instance.ObjectIdThatKilledMe, out killer))
			{
				var aimVec = PwnBody.transform.position - killer.transform.position;
				aimVec.y = 0;
				var forward = PwnBody.transform.forward;
				forward.y = 0;
				// Forward turned 90° clockwise seen from above: forward (0,0,1) gives right
				// (1,0,0).
				Vector3 right = new Vector3(forward.z, 0, -forward.x);
				float dotProduct = Vector3.Dot(right, aimVec);
				// Angle from body facing to the direction away from the killer: a killer straight
				// behind gives 0, one straight ahead gives 180.
				killerAngle = Vector3.Angle(aimVec, forward);
				if (dotProduct < 0)
				{
					// A negative dot means the away direction points left of facing: facing +z
					// with the killer at (1,0,0) gives aimVec (-1,0,0) and -90.
					killerAngle *= -1;
				}
			}

			PwnBody.PlayDeathAnimation(LocalPlayer.Instance.DeathFlags, killerAngle, killerWeapon, true);
		}
	}

	public void UpdateBodyFromProfile()
	{
		PwnBody.MeshLoader.SetMeshBodyParts(ProfileManager.Profile.Avatar);
	}

	public void UpdateBody(PlayerAvatarLoadoutData avatarLoadout, string suffix = "")
	{
		PwnBody.MeshLoader.SetMeshBodyParts(avatarLoadout, suffix);
	}

	private void createBody()
	{
		// Instantiate a RemotePlayer object based on our state
		var obj = (GameObject)Object.Instantiate(
			ResourceBundle.Load("Prefabs/Server Objects/Players/RemotePlayer"),
			LocalPlayer.Instance.transform.position,
			LocalPlayer.Instance.transform.rotation);

		obj.transform.parent = GameSession.Instance.RemotePlayerContainer.transform;
		PwnBody = obj.GetComponent<RemotePlayer>();
		// The RemotePlayer component is disabled, and this viewer places the body instead.
		PwnBody.enabled = false;
		PwnBody.ThirdPersonRagdoll = true;
		PwnBody.AnimationComponent.AlwaysAnimate = true;
		UpdateBodyFromProfile();

		PwnBody.name = "LocalPlayer-Ragdoll";

		DisablePwnBody();

		// The spine's rest pose is saved so EnablePwnBody can undo what a ragdoll did to it.
		startingSpinePosition = PwnBody.SpineTransform.localPosition;
		startingSpineRotation = PwnBody.SpineTransform.localRotation;
	}

	private void DisablePwnBody()
	{
		PwnBody.CharacterMesh.enabled = false;
		PwnBody.transform.position = hiddenPosition;
	}

	private void EnablePwnBody()
	{
		PwnBody.CharacterMesh.enabled = true;
		PwnBody.transform.position = LocalPlayer.Instance.transform.position;
		PwnBody.transform.rotation = LocalPlayer.Instance.transform.rotation;

		PwnBody.SpineTransform.localPosition = startingSpinePosition;
		PwnBody.SpineTransform.localRotation = startingSpineRotation;
	}

	private float easeOutQuart(float t, float b, float c)
	{
		t--;
		// With t in 0..1 this gives b + c·(1 − (1 − t)^4): t = 0.5 with b 0 and c 1 gives 0.9375.
		return -c * (t * t * t * t - 1) + b;
	}
}
