/*
 * Fills and times the screen shown after the local player dies. Populate is called once per death.
 * It shows either a spawned title or the killer's name, head icon, health and a tile for the
 * killing weapon, then resets the respawn countdown. Update then counts down each frame from the
 * respawn time plus any extra seconds, and enables the respawn button at zero. The mediator reads
 * displayedKillerAccountId and shares waitingToRespawn with this view.
 */
using UnityEngine;
using Twitch;
using Twitch.DataContracts.Profile;
using Twitch.DataContracts.GameServer;
using System;
using ZALDATEC;

public partial class DeathScreen : Navigable
{
	public float WeaponTileZ = -7.0f;
	
	protected override void Start()
	{
		// Parent
		base.Start();

		// Cache Data
		this.RespawnButtonWidth = 2.0f * this.RespawnButton.GetComponent<Collider>().bounds.extents.x;
		WeaponTilePlaceholder.enabled = false;

		// Hack: allows it to animate in
		this.IsVisible = false;
        KilledByFieldLabel.text = LocDataManager.GetString(LocStrings.KilledBy);
    }

	// Time Handling
	void Update()
	{
		if (LocalPlayer.Instance != null)
		{
            // Example: respawn time 10, extra 2, dead for 7.4 gives 4.6 seconds left; the label
            // shows 5 because the truncated value gets 1 added.
            float timeToReplay = LocalPlayer.Instance.SecondsTillPlayerRespawn + secondsAddedForPwn - LocalPlayer.Instance.SecondsPlayerHasBeenDead;
            int iplayer = (int)timeToReplay + 1;
            // canRespawn makes the button swap happen once per death, and Populate clears it for
            // the next death.
            if (timeToReplay <= 0.0f && !this.canRespawn)
            {
                NGUITools.SetEnabled(RespawnButton, true);
                NGUITools.SetEnabled(RespawnDisabledSecondsField, false);
                NGUITools.SetEnabled(RespawnDisabledField, false);
                this.canRespawn = true;
            }
            else if (iplayer > 0)
            {
                RespawnDisabledSecondsField.text = LocDataManager.FormatString(LocStrings.WaitSeconds, iplayer);
            }

            this.lastSize = new Vector2(Screen.width, Screen.height);
		}
	}
	
	public void Populate(int killerId, string weaponId, Guid killerAccountId)
	{
		// Killer id 0 or the player's own id means nobody else was responsible. The account id is
		// cleared, and the mediator uses that empty id to keep the killer panel hidden after the
		// pause screen closes.
		if(killerId == 0 || LocalPlayer.Instance.ServerId == killerId)
		{
            displayedKillerAccountId = Guid.Empty;

			// Hide Killer Related Field
            NGUITools.SetEnabled(KillerPanel, false);

			// Set Title To SPAWNED
			this.TitleField.text = LocDataManager.GetString(LocStrings.Spawned).ToUpper();
		}
		else
		{
            displayedKillerAccountId = killerAccountId;

			// Show Killer Related Field
			NGUITools.SetEnabled(KillerPanel, true);

			// Set Title To KILLED
			TitleField.text = LocDataManager.GetString(LocStrings.Killed).ToUpper();

            // The player or botPlayer field chosen here is read again below for the weapon nodes,
            // under the same offline test.
            if (!GameSession.Instance.IsOfflineSession)
            {
                player = GameSession.Instance.RemotePlayers[killerId];
                this.PopulateIcon(player.AvatarLoadoutData);
                this.KillerField.text = player.AccountName;
                HealthBar.SetHealthAndArmor(player.Health, player.FullHealth, player.Armor, 100);
            }
            else
            {
                botPlayer = AiSceneManager.Instance.GetAgentByBotId(killerId).BotPlayer;
                // Only the head id is copied, since PopulateIcon reads nothing else.
                var data = new PlayerAvatarLoadoutData();
                data.Head.ID = botPlayer.AvatarLoadoutData.Head.ID;
                PopulateIcon(data);
                KillerField.text = botPlayer.AccountName;
                HealthBar.SetHealthAndArmor(botPlayer.Health, botPlayer.FullHealth, botPlayer.Armor, 100);
            }

			// get weapon
			WeaponTilePlaceholder.enabled = false;
			// The previous tile is destroyed first. If weaponId is unknown, no new tile is made
			// and the placeholder stays hidden.
			if(tile != null)
			{
				Destroy(tile.gameObject);
			}

			if(GlobalGameData.Data.WeaponsByID.ContainsKey( weaponId ))
			{
				WeaponDefinition weapon = GlobalGameData.Data.WeaponsByID[weaponId];
				string prefabPath = LoadoutTile.GetPrefabPath(weapon);
				tile = GameObjectUtilities.CreatePrefab<WeaponLoadoutTile>(prefabPath, WeaponTilePlaceholder.transform.parent);

	            var data = new Weapon();
	            data.Id = weaponId;
	            // Marks every node the killer unlocked on the weapon in that slot, so the tile
	            // shows the killer's upgrades.
	            var nodes = GameSession.Instance.IsOfflineSession ? botPlayer.GetWeaponInSlot(weapon.Slot).UnlockedNodes : player.GetWeaponInSlot(weapon.Slot).UnlockedNodes;
	            foreach (var nodeid in nodes)
	            {
	                data.Nodes.Add(nodeid, new WeaponNode
	                {
	                    Id = weapon.Nodes[nodeid].Id,
	                    Unlocked = true
	                });
	            }
				tile.DataBind(weapon, data);
				tile.HackyCrap();

	            // Disable all button sounds
	            UIButtonSound[] buttonSounds = tile.GetComponentsInChildren<UIButtonSound>();
	            for (int i = 0; i < buttonSounds.Length; ++i)
	            {
	                Destroy(buttonSounds[i]);
	            }

				// Reposition weapon tile to new parent
				tile.transform.localPosition = WeaponTilePlaceholder.transform.localPosition;
				MathUtilities.SetLocalPosition(tile.transform, float.NaN, float.NaN, WeaponTileZ);
				tile.DontClip();
				NGUITools.SetActive(tile, true);
			}
		}

        // reset countdown stuff
        RespawnButton.SetText(LocDataManager.GetString(LocStrings.PleaseWait).ToUpper(), true);
		// Resets the countdown for this death and zeroes the extra seconds, so SetExtraTimeForPwn
		// only counts if it is called after Populate.
		NGUITools.SetEnabled(this.RespawnButton, false);
		NGUITools.SetEnabled(this.RespawnDisabledField, true);
        NGUITools.SetEnabled(this.RespawnDisabledSecondsField, true);

        NGUITools.SetActive(ChangeWeaponButtonArea, GlobalGameData.Data.GameSettings.ShowWeaponChangeWhileDead);
        NGUITools.SetActive(ChangeWeaponButtonAreaBG, GlobalGameData.Data.GameSettings.ShowWeaponChangeWhileDead);
        secondsAddedForPwn = 0.0f;
        waitingToRespawn = false;
        canRespawn = false;
        lastSize = Vector2.zero;
    }
    
    public void SetExtraTimeForPwn(float seconds)
    {
        secondsAddedForPwn = seconds;
    }

	#region  HELPERS

    /// <summary>
    /// Loads the killer's head image from the avatar part definition found by the head part id.
    /// </summary>
    private void PopulateIcon(PlayerAvatarLoadoutData data)
    {
        var headPartData = data.Head;
        var headPartDef = GlobalGameData.Data.AvatarPartsByID[headPartData.ID];
        this.KillerIcon.LoadImage(headPartDef.TileImage);
    }

	#endregion
}
