/*
 * A screen-space name label that follows one player and turns into a beacon marker or a pwn prompt
 * when needed. Awake caches the child text and texture elements and builds a raycast mask, then
 * Attach binds the player and runs one Update. Each frame, Update picks one display mode in
 * priority order (pwn under way, pwn prompt, beacon, normal) and sets the text, colours and icon
 * for it. LateUpdate then places the label above the player in viewport coordinates and decides
 * which elements show and how transparent they are. When a beacon or pwn icon's target is
 * off-screen, LateUpdate also pins the icon to a screen edge. The modes share isVisible and
 * timeMadeVisible, the beacon timing fields and timePwnStarted, where -1 means no pwn has started.
 */
using UnityEngine;
using Twitch; using Twitch.DataContracts;

[AddComponentMenu("Valvafen/UI/GameSession/Nameplate")]
public partial class Nameplate : MonoBehaviour {
	[HideInInspector]
	public Player						Player										{ get; private set; }
	/// <summary>
	/// Set true by EnablePwnPrompter and false by DisablePwnPrompter; while it is true, Update
	/// shows the prompt instead of the beacon or normal state.
	/// </summary>
	public bool							IsPwnPrompter								{ get; private set; }
	
	/// <summary>
	/// The setter stamps the time so LateUpdate can time the label out. The getter lets the server
	/// state win: Default returns the local flag, AlwaysShow returns true, and any other state
	/// returns false.
	/// </summary>
	public bool							IsVisible									{
		set {
			isVisible = value;
			if (isVisible) {
				timeMadeVisible = Time.time;
			}
		}
		get {
			if (ServerSettings == Twitch.DataContracts.GameServer.NameplateUpdate.NameplateState.Default) {
				return isVisible;
			}
			return ServerSettings == Twitch.DataContracts.GameServer.NameplateUpdate.NameplateState.AlwaysShow;
		}
	}
	public bool							IsBeacon									{
		get { return isBeacon; }
		set {
			// beaconStartedAt is set only on a false-to-true change, so setting true again does
			// not restart the fade cycle in GetBeaconAlpha.
			if (value == true && isBeacon == false) {
				beaconStartedAt = Time.time;
			}
			isBeacon = value;
			
			// Player is dereferenced here, so Attach must run before this setter. For non-hostile
			// players only the flag changes and the icon is left alone.
			if (Player.IsHostile == false) {
				return;
			}
			
			if (isBeacon) {
				// Uses the dead state from the previous Update, not the live value.
				icon.texture = (wasDeadLastFrame) ? DeadBeaconIcon : AliveBeaconIcon;
				icon.pixelInset = beaconIconInset;
				iconTime.text = string.Empty;
			} else {
				icon.texture = null;
				beaconEndsAt = -1f;
				iconTime.enabled = false;
			}
		}
	}
	/// <summary>
	/// Write-only. A zero or negative value stores the -1 sentinel, which UpdateBeaconState reads
	/// as no countdown. For example, 10 at Time.time 100 makes the beacon end at 110.
	/// </summary>
	public float						BeaconLifeSpan								{
		set {
			if (value <= 0.0f) {
				beaconEndsAt = -1f;
				return;
			}
			beaconEndsAt = Time.time + value;
		}
	}
	
	public void Awake() {
		// The child objects must carry these exact names; Transform.Find returns null otherwise,
		// and the GetComponent call then throws.
		nameplate = transform.Find("Name").GetComponent<GUIText>();
		icon = transform.Find("Icon").GetComponent<GUITexture>();
		iconTime = transform.Find("IconTime").GetComponent<GUIText>();
		healthBar = transform.Find("HealthBar").GetComponent<GUITexture>();
		armorBar = transform.Find("ArmorBar").GetComponent<GUITexture>();
		barBackground = transform.Find("BarBackground").GetComponent<GUITexture>();
        // The bars' starting alphas are kept so LateUpdate can scale them instead of overwriting
        // them.
        startingHealthBarAlpha = healthBar.color.a;
        startingBarBackgroundAlpha = barBackground.color.a;
		
		icon.texture = null;
		healthBar.enabled = false;
		armorBar.enabled = false;
		barBackground.enabled = false;
		iconTime.enabled = false;
		
		startingTextSize = nameplate.fontSize;
		
		// Builds a mask of five layers and then inverts it, so the occlusion raycast in LateUpdate
		// skips those layers and can hit every other layer.
		layerMask = (1 << LayerMask.NameToLayer("Weapon"));
		layerMask |= (1 << LayerMask.NameToLayer("Hud"));
		layerMask |= (1 << LayerMask.NameToLayer("Ignore Raycast"));
		layerMask |= (1 << LayerMask.NameToLayer("dynamic objects"));
		layerMask |= (1 << LayerMask.NameToLayer("Skybox"));
		layerMask = ~layerMask;
		
		// The container is created only when none exists yet, and every later nameplate is
		// parented under the same object.
		if (Container == null) {
			Container = new GameObject("NameplateContainer");
		}
		transform.parent = Container.transform;
	}
	
	public void Attach(Player player) {
		this.Player = player;
		name = "Nameplate - " + Player.AccountName;
		nameplate.text = Player.AccountName;
		playerCapsule = Player.GetComponentInChildren<CapsuleCollider>();
		
		// The immediate Update call sets the text, colours and the wasHostile and wasDeadLastFrame
		// snapshots from the new player straight away.
		UpdateHealthAndArmor();
		wasHostile = !Player.IsHostile;
		wasDeadLastFrame = !Player.IsDead;
		
		Update();
	}
	
	public void EnablePwnPrompter(float secondsUntilRespawn) {
		IsVisible = true;
		timePwnPrompterStarted = Time.time;
		// The window ends half a second before respawn: a 5 s respawn gives a 4.5 s countdown in
		// UpdatePwnPromptState. Beacon state is cleared because the prompt takes over.
		pwnWindowSeconds = secondsUntilRespawn - 0.5f;
		IsPwnPrompter = true;
		isBeacon = false;
		beaconEndsAt = -1f;
		iconTime.enabled = false;
		triedPwnFromTooFar = false;
		
		pwnButtonString = InputManager.GetPrettyKeyCodeName(KeyId.Pwn);
	}
	/// <summary>
	/// Acts only once a pwn has started. A prompt that is still waiting for a key press stays open.
	/// </summary>
	public void PwnCancelled() {
		if (timePwnStarted == -1f) {
			return;
		}
		DisablePwnPrompter();
	}
	public void DisablePwnPrompter() {
		// timePwnStarted is reset even when no prompt is active.
		timePwnStarted = -1f;
		
		if (IsPwnPrompter == false) {
			return;
		}
		
		IsPwnPrompter = false;
		isBeacon = false;
		beaconEndsAt = -1f;
		iconTime.enabled = false;
		icon.texture = null;
	}
	
	public bool IsInPwnRange
	{
		get
		{
			// Dead players are measured from the spine and living ones from the capsule. The range
			// check is inclusive, and it needs LocalPlayer.Instance and a prior Attach.
			Vector3 enemyPos = Player.IsDead ? Player.SpineTransform.position : playerCapsule.transform.position;
			Vector3 localPos = LocalPlayer.Instance.transform.position;
			float currDist = (enemyPos - localPos).magnitude;
			float maxDist = LocalPlayer.Instance.Settings.PWNRange.GetValue();
			return currDist <= maxDist;
		}
	}

	public void Update() {
		
		if (GameSession.Instance == null) {
			return;
		}

		// Pwn nameplate takes priority and shouldn't be overwritten by UpdateNormalState() or UpdateBeaconState()
		if (timePwnStarted > 0.0f) {
			UpdatePwnState();
		} else if (IsPwnPrompter) {
			UpdatePwnPromptState();
		} else if (isBeacon) {
			UpdateBeaconState();
		} else {
			UpdateNormalState();
		}
		
		wasHostile = Player.IsHostile;
		wasDeadLastFrame = Player.IsDead;
	}
	
	private void UpdateNormalState() {
		nameplate.text = Player.AccountName;
		nameplate.fontSize = startingTextSize;
		icon.color = white;
        // Friendly players get an indicator icon; hostile players get none in this state.
        if (Player.IsHostile)
        {
            nameplate.material.color = Player.IsDead ? DeadEnemyTextColor : EnemyTextColor;
            icon.texture = null;
        }
        else
        {
            nameplate.material.color = Player.IsDead ? DeadFriendlyTextColor : FriendlyTextColor;
            icon.texture = Player.IsDead ? DeadFriendlyIndicator : FriendlyIndicator;
            icon.pixelInset = friendlyIndicatorInset;
        }
	}
	private void UpdateBeaconState() {
		icon.texture = (Player.IsDead) ? DeadBeaconIcon : AliveBeaconIcon;
		icon.pixelInset = beaconIconInset;
		icon.color = MaterialUtilities.GetAlphadVersion(white, GetBeaconAlpha());
		nameplate.material.color = Player.IsDead ? DeadEnemyTextColor : EnemyTextColor;
		nameplate.fontSize = startingTextSize;
		iconTime.enabled = beaconEndsAt > -1f;
		
		if (beaconEndsAt > -1f) {
			// The countdown is truncated: 4.7 s left shows "4" plus the abbreviation. At zero, the
			// beacon is cleared through the fields, so the next Update falls through to the normal
			// state.
			iconTime.text = (int)(beaconEndsAt - Time.time) + LocDataManager.GetString(LocStrings.SecondsAbbreviation);
			if (beaconEndsAt - Time.time <= 0f) {
				isBeacon = false;
				beaconEndsAt = -1f;
				iconTime.enabled = false;
			}
		}
	}
	
	private void UpdatePwnPromptState() {
		if ((LocalPlayer.Instance == null) || (Player == null)) {
			return;
		}
		
		bool  withinPWNRange = IsInPwnRange;
		
		icon.texture = SkullTexture;
		icon.pixelInset = pwnIconInset;
		// The skull icon is tinted when the target is in range and drawn white otherwise.
		icon.color = (withinPWNRange) ? WithinRangePwnTextColor : white;
		
		string  pwnPrompterText = string.Empty;
		// The too-far message shows only after a failed key press and only while still out of
		// range; coming back into range restores the prompt text.
		if (triedPwnFromTooFar && !withinPWNRange) {
			pwnPrompterText = LocDataManager.GetString(LocStrings.NAMETAG_TOO_FAR_TO_REMOTE_PWN);
		} else {
			pwnPrompterText = LocDataManager.FormatString(LocStrings.NAMETAG_REMOTE_PWN_PROMPT_TEXT, new object[] { pwnButtonString });
		}
		
		// The default of 1 keeps the prompt open when there is no window (respawn of 0.5 s or
		// less). It then closes only on local death or a pwn. The shown count is the integer part
		// plus 1, so 2.3 s left shows "(3)".
		float  secRemainingUntilRespawn = 1f;
		if (pwnWindowSeconds > 0.0f) {
			secRemainingUntilRespawn = pwnWindowSeconds - (Time.time - timePwnPrompterStarted);
			pwnPrompterText += " (" + ((int)secRemainingUntilRespawn + 1) + ")";
		}
		
		nameplate.text = pwnPrompterText;
		nameplate.fontSize = PwnPrompterTextSize;
		nameplate.material.color = (withinPWNRange) ? WithinRangePwnTextColor : OutOfRangePwnTextColor;
		
		// The prompt closes when time runs out or the local player dies. Otherwise, releasing the
		// Pwn key while alive either starts a pwn or records a too-far attempt.
		if (secRemainingUntilRespawn <= 0.0f || LocalPlayer.Instance.IsDead) {
			DisablePwnPrompter();
		} else if (InputManager.GetButtonUp(KeyId.Pwn) == true) {
			if (LocalPlayer.Instance.PlayerState == PlayerStates.Alive) {
				if (withinPWNRange)					
				{
					// DisablePwnPrompter resets timePwnStarted, so the start time must be set
					// after this call, as it is below.
					DisablePwnPrompter();

			        // AI sessions hand the target to the bot-driven local player; other sessions
			        // send the pwn for the remote player.
			        if (GameSession.Instance.IsAISession)
			        {
				        (GameSession.Instance as AiGameSession).AiLocalPLayer.GetPlayersBeeingPwndList.Add(Player as LocalBotPlayer);

						(GameSession.Instance as AiGameSession).AiLocalPLayer.PlayPwn(Player as LocalBotPlayer);
			        }
			        else
			        {
                        LocalPlayer.Instance.Pwn(Player as RemotePlayer);
			        }

					nameplate.text = LocDataManager.GetString(LocStrings.NAMETAG_PWNING);
					// From now on, Update routes to UpdatePwnState, which keeps the pwning text
					// up.
					timePwnStarted = Time.time;
				}
				else
				{
					triedPwnFromTooFar = true;
				}
			}
		}
    }
	
	private void UpdatePwnState() {
		// Keeps the pwning text until AlreadyPwndVisibleDuration has passed, then restores the
		// enemy name, colour and size.
		if (Time.time - timePwnStarted > AlreadyPwndVisibleDuration) {
			timePwnStarted = -1f;	
			nameplate.text = Player.AccountName;
			nameplate.material.color = Player.IsDead ? DeadEnemyTextColor : EnemyTextColor;
			nameplate.fontSize = startingTextSize;
			icon.texture = null;
		}
	}
	
	private void LateUpdate() {
		
		// Any of these conditions hides every element and clears the visible flag.
		if (	      GameSession.Instance == null
				   || !Player.IsVisible
				   || ServerSettings == Twitch.DataContracts.GameServer.NameplateUpdate.NameplateState.AlwaysHide
				   || !SessionUIRoot.AllowWorldUI) {
			IsVisible = false;
			icon.enabled = false;
			iconTime.enabled = false;
			nameplate.enabled = false;
			healthBar.enabled = false;
			armorBar.enabled = false;
			barBackground.enabled = false;
			return;
		}
		
		Camera currentCamera = GameSession.Instance.CurrentCamera;
		
		// Without a camera, the elements keep whatever enabled state they had last frame.
		if (currentCamera == null) {
			return;
		}
		
		Vector3 worldPos = Player.IsDead ? Player.SpineTransform.position : playerCapsule.transform.position;
		// The anchor sits 0.75 above the spine for dead players and 1.95 above the capsule for
		// living ones, plus AdditionalYOffset.
		worldPos.y += (Player.IsDead ? 0.75f : 1.95f) + AdditionalYOffset;
		
		Vector3 screenPoint = currentCamera.WorldToScreenPoint(worldPos);
		Rect screenBounds = new Rect(0f, 0f, Screen.width, Screen.height);
		
		bool isWorldPosOnScreen = IsWorldPosOnScreen(worldPos, currentCamera);
		
		bool showIcon = false;
		bool showTextMesh = false;
		float silhouetteAlpha = 1f;
		float nameplateAlpha = 1f;
		// In flag capture, non-terminator players skip the timeout, range and occlusion checks and
		// keep full silhouette alpha whenever they are on screen.
		bool showSilhouetteOnly = GameSession.Instance.GameType == GameTypes.FlagCapture && !Player.IsTerminator;
		
		if (isWorldPosOnScreen && showSilhouetteOnly) {
			showIcon = true;
			showTextMesh = true;
			isVisible = true;
			// Pixels are divided by the camera's pixel size to give the 0..1 viewport position the
			// GUI elements use: x 960 of 1920 becomes 0.5.
			transform.position = new Vector3(screenPoint.x / currentCamera.pixelWidth, screenPoint.y / currentCamera.pixelHeight, 0f);
		} else {
			if (isVisible) {
				// Time out if we have been visible for too long.
				if (Time.time - timeMadeVisible > (wasHostile ? EnemyNameplateVisibleDuration : FriendlyNameplateVisibleDuration)) {
					isVisible = false;
				}
			}
			
			bool hasLocalPlayer = LocalPlayer.Instance != null;
			Vector3 lookPosition;
			if (hasLocalPlayer) {
				lookPosition = LocalPlayer.Instance.transform.position;
				// The eye point is 1.7 above the local player. Without a local player, the camera
				// position is used.
				lookPosition.y += 1.7f;
			} else {
				lookPosition = currentCamera.transform.position;
			}
			
			Vector3 deltaPos = worldPos - lookPosition;
			// Silhouette alpha fades over the last unit of SilhouetteRange: with a range of 30, a
			// distance of 29.5 gives 0.5, and 30 or more gives 0.
			silhouetteAlpha = Mathf.Clamp(SilhouetteRange - deltaPos.magnitude, 0f, 1f);
			
			if (isWorldPosOnScreen) {
				
				if (!wasHostile) {
					// Friendly players on screen are re-shown each frame, which keeps restarting
					// their timeout.
					IsVisible = true;
				}
				
				showTextMesh = (isVisible || IsPwnPrompter);
				showIcon = (isVisible || IsPwnPrompter || !wasHostile);
				
				// Range and occlusion checks are skipped for the pwn prompt and for the player
				// whose ServerId matches the one that killed the local player.
				if (isVisible && hasLocalPlayer && 
					  IsPwnPrompter == false &&
					  LocalPlayer.Instance.ObjectIdThatKilledMe != Player.ServerId) {
					if (deltaPos.magnitude > NameplateRange) {
						showTextMesh = false;
					} else {
						float maxDistance = deltaPos.magnitude + 2f;
						RaycastHit hitInfo;
						// The ray runs 2 units past the target. Hitting any other collider hides
						// the label; hitting nothing leaves it visible.
						if (Physics.Raycast(lookPosition, deltaPos, out hitInfo, maxDistance, layerMask) && hitInfo.collider != playerCapsule.GetComponent<Collider>()) {
							IsVisible = false;
						}
					}
				}
				
				if (timePwnStarted > 0.0f) {
					showTextMesh = true;
				}

				// Server state overrides the text decision here; AlwaysHide was already handled by
				// the early return.
				if (ServerSettings != Twitch.DataContracts.GameServer.NameplateUpdate.NameplateState.Default) {
					showTextMesh = ServerSettings == Twitch.DataContracts.GameServer.NameplateUpdate.NameplateState.AlwaysShow;
				}
				
				if (isVisible) {
					silhouetteAlpha = 1f;
				}
				
				// Friendly players inside FriendlyNameplateRange always show text. When not
				// otherwise visible, the text fades over the last unit of that range.
				if (!wasHostile && deltaPos.magnitude < FriendlyNameplateRange) {
					if (!isVisible) {
						nameplateAlpha = Mathf.Clamp(FriendlyNameplateRange - deltaPos.magnitude, 0f, 1f);
					}
					showTextMesh = true;
				}
				
				transform.position = new Vector3(screenPoint.x / currentCamera.pixelWidth, screenPoint.y / currentCamera.pixelHeight, 0f);
				// A beacon forces the text on, using the jam-fade alpha.
				if (isBeacon && showTextMesh == false) {
					showTextMesh = true;
					nameplateAlpha = GetBeaconAlpha();
				}
			} else {
				showTextMesh = false;
				showIcon = false;
			}
		}
		
		Player.UpdateSilhouetteScale(silhouetteAlpha);
		
		if (IsPwnPrompter || isBeacon) {
			showIcon = true;
			
			// Icon bounds are the screen inset by the icon size, so a pinned icon stays fully
			// drawn; z below 0.25 counts as behind or too close to the camera.
			Rect iconBounds = new Rect(-icon.pixelInset.x, 5f, Screen.width + icon.pixelInset.x, Screen.height - icon.pixelInset.height - icon.pixelInset.y);
			
			if (!iconBounds.Contains(screenPoint) || screenPoint.z < 0.25f) {
				screenPoint.z = 0f;
				
				Ray ray = new Ray(currentCamera.transform.position, currentCamera.transform.forward);
				float angle = MathUtilities.AngleFromLookRayToPoint(ray, worldPos);
				
				float w = iconBounds.width;
				float h = iconBounds.height;
				float midY = Screen.height / 2f * 1f;
				float midX = Screen.width / 2f * 1f;
				float angleRadians = angle * Mathf.Deg2Rad;
				// halfW is the angle from vertical to a corner of the bounds, and it splits the
				// angle into four sectors: around 0 goes to the top edge, the next sector to the
				// right edge, around PI to the bottom edge, and the rest to the left edge. With
				// equal width and height, halfW is PI/4.
				float halfW = Mathf.Atan(0.5f * w / (0.5f * h));
				
				if (angleRadians >= (Mathf.PI * 2f) - halfW || angleRadians < halfW) {					
					screenPoint = new Vector2(midX + h / (2f * Mathf.Tan(Mathf.PI / 2f - angleRadians)), iconBounds.y + iconBounds.height);
				} else if (angleRadians >= halfW && angleRadians <= Mathf.PI - halfW) {					
					screenPoint = new Vector2(iconBounds.x + iconBounds.width, midY + (Screen.width / 2f * Mathf.Cos(angleRadians)));
				} else if (angleRadians >= Mathf.PI - halfW && angleRadians <= Mathf.PI + halfW) {					
					screenPoint = new Vector2(midX + h / (2f * Mathf.Tan(Mathf.PI / 2f + angleRadians)), iconBounds.y);
				} else {					
					screenPoint = new Vector2(iconBounds.x, midY + (Screen.width / 2f * Mathf.Cos(angleRadians)));
				}
				
				// This position is normalised by screen size, not camera pixel size.
				transform.position = new Vector3(screenPoint.x / Screen.width, screenPoint.y / Screen.height, 0f);
			}
		}

		icon.enabled = showIcon;
		nameplate.enabled = showTextMesh;
		// The bars follow the text's visibility.
		bool showBars = showTextMesh;
		healthBar.enabled = showBars;
		armorBar.enabled = showBars;
		barBackground.enabled = showBars;

		if (showTextMesh) {
			Color c = nameplate.material.color;
			c.a = nameplateAlpha;
			nameplate.material.color = c;
		}
		if (showBars) {
			Color c = healthBar.color;
			// Health and background keep their authored transparency scaled by nameplateAlpha: 0.5
			// × 0.8 gives 0.4. Armour takes nameplateAlpha directly.
			c.a = nameplateAlpha * startingHealthBarAlpha;
			healthBar.color = c;
			c = armorBar.color;
			c.a = nameplateAlpha;
			armorBar.color = c;
			c = barBackground.color;
			c.a = nameplateAlpha * startingBarBackgroundAlpha;
			barBackground.color = c;
		}
	}
	
	public void UpdateHealthAndArmor() {		
		float barWidth = barBackground.pixelInset.width;
		
		Rect healthBarRect = healthBar.pixelInset;
		// Bar widths are fractions of the background width: 50 of 100 health on an 80 px
		// background gives 40 px. With buff 301, armour is measured against TerminatorArmor
		// instead of FullHealth.
		healthBarRect.width = barWidth * ((float)Player.Health / (float)Player.FullHealth);
		healthBar.pixelInset = healthBarRect;
		
		Rect armorBarRect = armorBar.pixelInset;
		if (Player.Buffs.HasBuff(301)) {
			armorBarRect.width = barWidth * ((float)Player.Armor / (float)GlobalGameData.Data.GameSettings.TerminatorArmor);
		} else {
			armorBarRect.width = barWidth * ((float)Player.Armor / (float)Player.FullHealth);
		}
		armorBar.pixelInset = armorBarRect;
	}
	
	private bool IsWorldPosOnScreen(Vector3 worldPos, Camera camera) {
		// make sure position is on the screen and in the correct direction
		Vector3 p = camera.WorldToScreenPoint(worldPos);
		Rect screenBounds = new Rect(0f, 0f, Screen.width, Screen.height);
		// Positive z means the point is in front of the camera.
		return screenBounds.Contains(p) && p.z > 0f;
	}
	
	private float GetBeaconAlpha() {
		// An unjammed beacon is solid. A jammed one runs a 5 s cycle: fade in over 1 s, fade out
		// over 1 s, then stay at 0. Lifetime 1.5 gives 0.5, and 3 gives max(0, -1) = 0.
		if (BeaconJammed == false) {
			return 1.0f;
		}
		
		float	fadeInOut = 5.0f;
		float	lifetime = (Time.time - beaconStartedAt) % fadeInOut;
		if (lifetime < 1.0f) {
			return lifetime;
		}
		return Mathf.Max(0.0f, 2.0f - lifetime);
	}
	
	public void OnDestroy() {
	}
}
