using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;

/// <summary>
///     Gun Range singleton managing the gun range.
/// </summary>
[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Renderer))]
public partial class GunRangeManager : MonoBehaviour
{
  /// <summary>
  /// True only while a singleton instance exists and its component is enabled, so callers can check
  /// this before touching Instance.
  /// </summary>
  public static bool Enabled => Instance != null && Instance.enabled;

  private void Awake()
  {
    // Assigned before anything else so later calls in this method and other scripts can reach the
    // manager through Instance.
    Instance = this;
    //Hide the renderer
    GetComponent<Renderer>().enabled = false;
    TopY = DummyPlayerContainer.transform.position.y;
    // Dummies drop to 2.5 units below the starting height when their row is hidden.
    BottomY = TopY - 2.5f;
    FindGlowlines();
    // CopyPlayers needs BottomY, so the two heights must be set before it runs.
    CopyPlayers();
    closeButtonStyle = new GUIStyle();
    closeButtonStyle.normal.background = CloseButtonTexture;
  }

  private void Start()
  {
    // Created in Start rather than Awake so the HUD container already exists when the UI is
    // attached.
    var obj = (GameObject) Instantiate(ResourceBundle.Load("Prefabs/UI/GameSession/GunRangeUI"));
    obj.AttachToParent(UIManager.Instance.HUDContainer);
    gunRangeUI = obj.GetComponent<UI_GunRange>();
    // The first call passes a zero delta, so it only snaps the slider into place and leaves the
    // dummy rows unchanged.
    ChangeDistance(0, true);
  }

  private void OnDestroy()
  {
    Instance = null;
    if (gunRangeUI != null) Destroy(gunRangeUI.gameObject);
  }

  private void Update()
  {
    // Waits until the local player exists; until then the rest of Update would dereference a
    // missing player.
    if (firstRun)
    {
      if (LocalPlayer.Instance != null)
      {
        LocalPlayer.Instance.FullAmmo = true;
        firstRun = false;
      }
      else
      {
        return;
      }
    }

    if (IsGunRangeMarketAndPaused()) ChangingLoadout = false;

    // Any weapon swap clears the stats, so numbers are never mixed across weapons.
    if (LocalPlayer.Instance.EquippedWeapon != null && lastWeaponId != LocalPlayer.Instance.EquippedWeapon.Id)
    {
      lastWeaponId = LocalPlayer.Instance.EquippedWeapon.Id;
      //Reset the gun range when changing weapons
      Reset();
    }

    var pos = DummyPlayerContainer.transform.position;
    // The inactive row sinks at 10 units per second until it reaches BottomY, while the active row
    // snaps back to TopY.
    pos.y = UseDummyPlayerContainer2
      ? Mathf.Max(pos.y - 10f * Time.deltaTime, BottomY)
      : TopY;
    DummyPlayerContainer.transform.position = pos;

    pos = DummyPlayerContainer2.transform.position;
    pos.y = !UseDummyPlayerContainer2
      ? Mathf.Max(pos.y - 10f * Time.deltaTime, BottomY)
      : TopY;
    DummyPlayerContainer2.transform.position = pos;

    // Moves a tenth of the remaining gap each frame, easing toward the target rather than moving
    // at a fixed speed.
    TargetSlider.transform.position += 0.1f * (SliderEndPos - TargetSlider.transform.position);

    //Debug flags
    if (Input.GetKeyDown(KeyCode.U)) infiniteAmmo = !infiniteAmmo;

    if (infiniteAmmo) LocalPlayer.Instance.FullAmmo = true;

    gunRangeUI.UnlimitedAmmo = infiniteAmmo;

    if (Input.GetKeyDown(KeyCode.J)) ChangeDistance(-1);
    if (Input.GetKeyDown(KeyCode.K)) ChangeDistance(1);

    //Handle input for params chosen by the player in the gun range.
    if (!gunRangeUI.IsRangeUIVisible) return;

    if (Input.GetKeyDown(KeyCode.Z)) gunRangeUI.ToggleTargetSize();

    UpdateUIValues();
  }

  private bool IsGunRangeMarketAndPaused()
  {
    return false;
  }

  private void OnGUI()
  {
    if (ChangingLoadout)
      if (GUI.Button(new Rect(850, 50, 21, 17), string.Empty, closeButtonStyle))
        EquipWeapon(null);
  }

  private void UpdateUIValues()
  {
    //Update the gun range UI with new values
    var misses = shotsFired - targetHits - playerHits;
    // Guards against dividing by zero. For example, 7 hits from 10 shots shows 70%.
    var accuracy = shotsFired == 0
      ? 0f
      : Mathf.Round(100f * (playerHits + targetHits) / shotsFired);

    gunRangeUI.AccuracyField.Text = accuracy + "%";
    gunRangeUI.ShotsFiredField.Text = shotsFired.ToString();
    gunRangeUI.MissesField.Text = misses.ToString();
    gunRangeUI.PlayerHitsField.Text = playerHits.ToString();
    gunRangeUI.TargetHitsField.Text = targetHits.ToString();
    gunRangeUI.HeadShotsField.Text = headShots.ToString();
    gunRangeUI.NutShotsField.Text = nutShots.ToString();

    // A value of -1 means no value is set, so a finished kill time takes precedence over a timer
    // still running.
    if (lastTimeToKill > -1f)
    {
      gunRangeUI.TimeToKillField.Text =
        string.Format("{0:0.00}", lastTimeToKill) +
        LocDataManager.GetString(LocStrings.UI_GUNRANGE_SECONDS_ABBR);
    }
    else
    {
      if (timeToKillStartedAt > -1f)
        gunRangeUI.TimeToKillField.Text = string.Format(
            "{0:0.00}",
            Time.time - timeToKillStartedAt) +
          LocDataManager.GetString(LocStrings.UI_GUNRANGE_SECONDS_ABBR);
      else
        gunRangeUI.TimeToKillField.Text = "0s";
    }

    // Shows dummy damage or target scores, depending on whether the camera last pointed at a
    // dummy.
    if (updateScores) gunRangeUI.SetScores(targettingDummy ? dummyDamages : scores, targettingDummy);
  }

  private void OnTriggerEnter(Collider collider)
  {
    IsInFrontOfRange = true;
  }

  private void OnTriggerExit(Collider collider)
  {
    IsInFrontOfRange = false;
    Reset(); //Reset when player exits the range
  }

  /// <summary>
  ///     Detects if the player is standing in front of the gun range and facing the targets. Shots fired otherwise are
  ///     therefore not counted against gun range stats.
  /// </summary>
  private bool IsInFrontOfRange
  {
    get
    {
      var dot = Vector3.Dot(LocalPlayer.Instance.transform.forward, RangeForward);
      // Facing along RangeForward means facing away from the targets, so shots taken that way are
      // ignored.
      if (dot >= 0f) return false;

      return _isInFrontOfRange;
    }
    set => _isInFrontOfRange = value;
  }

  /// <summary>
  ///     Change the distance of the gun range targets from the player.
  /// </summary>
  private void ChangeDistance(int delta, bool instant = false)
  {
    var prevDistanceIndex = DistanceIndex;
    // The index is clamped, so repeated key presses at either end change nothing.
    DistanceIndex = Mathf.Clamp(DistanceIndex + delta, 0, Distances.Length - 1);

    //Move the targets in the gun range
    gunRangeUI.TargetDistanceField.Text = Distances[DistanceIndex] + "m";
    // Targets are placed along -z from RangeOrigin by the chosen distance.
    var endX = RangeOrigin.z - Distances[DistanceIndex];
    SliderEndPos = TargetSlider.transform.position;
    SliderEndPos.z = endX;
    if (instant) TargetSlider.transform.position = SliderEndPos;

    // On every real change the two rows swap roles. The hidden row is moved to the new distance
    // and made shootable, then rises, while the old row sinks.
    if (DistanceIndex != prevDistanceIndex)
    {
      var pos = DummyPlayerContainer2.transform.position;
      if (!UseDummyPlayerContainer2) pos.z = endX;
      DummyPlayerContainer2.transform.position = pos;

      pos = DummyPlayerContainer.transform.position;
      if (UseDummyPlayerContainer2) pos.z = endX;
      DummyPlayerContainer.transform.position = pos;

      //Glowline visibility check
      if (glowlines.ContainsKey(Distances[prevDistanceIndex]))
        glowlines[Distances[prevDistanceIndex]].SetVisible(false);
      if (glowlines.ContainsKey(Distances[DistanceIndex]))
        glowlines[Distances[DistanceIndex]].SetVisible(true);

      foreach (var player in DummyPlayers) player.SetShootable(UseDummyPlayerContainer2);
      foreach (var player in DummyPlayers2) player.SetShootable(!UseDummyPlayerContainer2);

      // Flipped last, because the lines above read the old value to decide which row moves.
      UseDummyPlayerContainer2 = !UseDummyPlayerContainer2;
    }
  }

  /// <summary>
  ///     Initialize the gun range into a usable state
  /// </summary>
  private void CopyPlayers()
  {
    RangeForward = new Vector3(0, 0, 1);
    // Because of this offset, Distances[0] corresponds to the container's starting position.
    RangeOrigin = DummyPlayerContainer.transform.position + RangeForward * Distances[0];

    DummyPlayers = DummyPlayerContainer.GetComponentsInChildren<DummyRemotePlayer>();

    // The clone starts lowered and hidden, and the original row is the one in use at first.
    DummyPlayerContainer2 = (GameObject) Instantiate(DummyPlayerContainer);
    var pos = DummyPlayerContainer2.transform.position;
    pos.y = BottomY;
    DummyPlayerContainer2.transform.position = pos;
    DummyPlayers2 = DummyPlayerContainer2.GetComponentsInChildren<DummyRemotePlayer>();

    //If we don't do this, the second row of dummies take damage from player's shots in the gun range
    foreach (var player in DummyPlayers2) player.SetShootable(false);
  }

  private void ChangeLoadout()
  {
    //Not applicable in design studio
    if (GameSession.Instance is EditorGameSession) return;

    if (ChangingLoadout)
    {
      EquipWeapon(null);
      return;
    }

    ChangingLoadout = true;
  }

  //Utility function for swapping out a loadout
  public void EquipWeapon(WeaponDefinition weaponDef)
  {
    if (weaponDef != null)
    {
      LocalPlayer.Instance.SetPlayerWeaponDataInSlot(
        weaponDef.Slot,
        CreatePlayerWeaponData(weaponDef.Id));
      if (weaponDef.Slot != WeaponSlots.Melee &&
        weaponDef.Slot != WeaponSlots.Grenades)
        LocalPlayer.Instance.SetEquippedWeapon(weaponDef.Slot, EquipType.Equip);
    }

    ChangingLoadout = false;
  }

  private PlayerWeaponData CreatePlayerWeaponData(string weaponId)
  {
    var data = new PlayerWeaponData();

    data.WeaponID = weaponId;

    var weaponDef = GlobalGameData.Data.GetWeaponByID(weaponId);
    var ownedWeapon = ProfileManager.Profile.Weapons.GetOwnedWeapon(weaponId);

    // Owned weapons keep the player's attached mods. Otherwise only the mods bundled with the
    // weapon are applied.
    if (ownedWeapon != null)
      foreach (var item in ownedWeapon.AttachedMods)
        data.Mods[item.Key] = item.Value;
    else
      foreach (var unownedMod in weaponDef.Mods.Values.Where(o => o.IncludeWithWeapon == true).ToList())
        data.Mods[unownedMod.ModCategory] = unownedMod.Id;

    return data;
  }

  /// <summary>
  ///     Find the object called "Glowlines" in the gun range, create GunRangeGlowline components for each distance, and
  ///     cache these in a dictionary to make visibility changes as easy as possible.
  /// </summary>
  private void FindGlowlines()
  {
    var lines = GameObject.Find("Glowlines");

    if (lines != null) //In main menu the menu object is spawned into a different scene as the dojo, so won't be found
    {
      //For all the glowability, add them all into a dictionary for easy access
      for (var i = 0; i < lines.transform.childCount; i++)
      {
        var line = lines.transform.GetChild(i).gameObject;

        int distance;
        //Find the number that comes after the "_" in the name, which is always last.
        int.TryParse(line.name.Substring(line.name.LastIndexOf("_") + 1), out distance);
        if (distance > 0)
        {
          var comp = line.AddComponent<GunRangeGlowline>();
          comp.Init();
          if (distance == Distances[0]) comp.SetVisible(true);
          // Add throws if two children parse to the same distance.
          glowlines.Add(distance, comp);
        }
      }
    }
  }

  /// <summary>
  ///     Resetting the range; clean up decals, reset all counters, and trigger a UI refresh.
  /// </summary>
  private void Reset()
  {
    FastDecalPool.Reset();
    shotsFired = 0;
    headShots = 0;
    nutShots = 0;
    playerHits = 0;
    targetHits = 0;

    timeToKillStartedAt = -1f;
    lastTimeToKill = -1f;
    lastPlayerShotAt = null;

    // New lists are created instead of clearing the old ones.
    scores = new List<string>();
    dummyDamages = new List<string>();

    UpdateUIValues();
  }

  /// <summary>
  ///     Called often from outside of the gun range scripts, hence the reason for the "IsInFrontOfRange" check at the start of
  ///     the function.
  ///     Every time a shot is fired in the gun range, this function is called to record the event.
  /// </summary>
  public void RecordShot(GunRangeShotFiredHit hit, int score = 0, Player player = null)
  {
    if (!IsInFrontOfRange) return;

    shotsFired++;

    switch (hit)
    {
      case GunRangeShotFiredHit.PlayerHead:
        headShots++;
        playerHits++;
        break;
      case GunRangeShotFiredHit.PlayerNuts:
        nutShots++;
        playerHits++;
        break;
      case GunRangeShotFiredHit.Player:
        playerHits++;
        break;
      case GunRangeShotFiredHit.Target:
        targetHits++;
        break;
    }

    // A miss leaves the score list unchanged, so UpdateUIValues stops refreshing it.
    updateScores = hit != GunRangeShotFiredHit.Nothing;

    if (hit == GunRangeShotFiredHit.Target)
    {
      // The newest score goes first, and the list is cut down to MaxScores entries.
      scores.Insert(0, score.ToString());
      if (scores.Count > gunRangeUI.MaxScores)
        //Let's only keep the most recent X scores
        scores.RemoveRange(gunRangeUI.MaxScores, scores.Count - gunRangeUI.MaxScores);
    }
    else if (hit != GunRangeShotFiredHit.Nothing)
    {
      // Hitting a different dummy restarts the time-to-kill timer.
      if (player != lastPlayerShotAt)
      {
        lastPlayerShotAt = player;
        lastTimeToKill = -1f;
        timeToKillStartedAt = Time.time;
      }

      dummyDamages.Insert(0, score.ToString());
      if (dummyDamages.Count > gunRangeUI.MaxScores)
        dummyDamages.RemoveRange(gunRangeUI.MaxScores, dummyDamages.Count - gunRangeUI.MaxScores);
    }
  }

  /// <summary>
  ///     Called when a dummy player's boolean flag for "IsDead" goes from false to true.
  /// </summary>
  public void TargetKilled(DummyRemotePlayer player)
  {
    var collider = player.GetComponent<GunRangeTargetCollider>();
    // A time is recorded only while a timer is running and the player is in front of the range.
    if (collider != null && IsInFrontOfRange && timeToKillStartedAt > -1f && timeToKillStartedAt <= Time.time)
    {
      lastTimeToKill = Time.time - timeToKillStartedAt;
      timeToKillStartedAt = -1f;
    }

    // Cleared so the next hit on any dummy, including this one, starts a fresh timer.
    lastPlayerShotAt = null;
  }

  /// <summary>
  ///     Called every frame by a gun range target collider on screen; cached in GunRangeTargetCameras which do the pointing
  ///     moment
  /// </summary>
  /// <param name="target">The game object that the pointing camera looks at</param>
  /// <param name="instant">Whether to snap instantly or smoothly tween over</param>
  public void PointAtTarget(GunRangeTargetCollider target, bool instant = false)
  {
    if (!IsInFrontOfRange) return;

    TargetCamera.PointAt(target, instant);
    targettingDummy = target.GetComponent<DummyRemotePlayer>() != null;
  }
}
