using UnityEngine;
using System;
using System.Collections.Generic;
using Twitch;

public class PlayerBuff
{
	public short Id;
	public int StartedAt;
	public int ExpireTime;
	public BuffFlags Flags;
}

public partial class PlayerBuffsManager
{
	public Dictionary<short, PlayerBuff> ActiveBuffs;
	
	public PlayerBuffsManager(LocalPlayer localPlayer)
	{
		ActiveBuffs = new Dictionary<short, PlayerBuff>();
		
		this.localPlayer = localPlayer;
	}
	
	public PlayerBuffsManager(Player remotePlayer)
	{
		ActiveBuffs = new Dictionary<short, PlayerBuff>();
		this.remotePlayer = remotePlayer;
	}

	public event Action<PlayerBuff> BuffApplied;
	public event Action<PlayerBuff> BuffRemoved;

	/// <summary>
	/// Check if player has a specific buff
	/// </summary>
	/// <param name="buffId">Buff identifier to check for</param>
	public PlayerBuff GetBuff(short buffId)
	{
		PlayerBuff buff;
		if(ActiveBuffs.TryGetValue(buffId, out buff))
		{
			return buff;
		}
		
		return null;
	}

	/// <summary>
	/// Checks wheter the player as a specific buff active
	/// </summary>
	public bool HasBuff(short buffId)
	{
		return ActiveBuffs.ContainsKey(buffId);
	}
	
	/// <summary>
	/// <para>Apply a new buff to player.</para>
	/// <para>This method is used to construct a new PlayerBuff object</para>
	/// </summary>
	/// <param name="applyPlayerBuff">DataContract containing buff information from GameServer</param>
	/// <param name="playSound">Should we play the sound of the buff.</param>
	public void ProcessApplyPlayerBuff(Twitch.DataContracts.GameServer.ApplyPlayerBuff applyPlayerBuff, bool playSound)
	{
		PlayerBuff buff = new PlayerBuff();
		buff.Id = applyPlayerBuff.BuffId;
		buff.ExpireTime = applyPlayerBuff.ExpireTime;
		buff.Flags = applyPlayerBuff.Flags;
		// StartedAt is the client's view of server time on arrival, not the moment the server
		// applied the buff.
		buff.StartedAt = GameSession.Instance.ServerTimeInMS;
		
		// Keyed by buff id, so re-applying a buff already present replaces its entry, restarting
		// StartedAt and taking the new expiry rather than stacking.
		ActiveBuffs[buff.Id] = buff;
		
		// Listeners run after the dictionary is updated, so HasBuff and GetBuff already see the
		// new buff inside the handler.
		if(BuffApplied != null)
		{
			BuffApplied(buff);
		}

		// Play stinger sound
		BuffResourceData buffSettings = GlobalResources.GetGlobalResources().GetBuffData(buff.Id);
		if(playSound && buffSettings != null && buffSettings.OnAppliedSound != null)
		{
			// One of the two players is set by whichever constructor ran; the other stays null.
			var xfInThisParts = localPlayer != null ? localPlayer.transform : remotePlayer.transform;
			WorldAudioManager.Instance.PlayAudio(buffSettings.OnAppliedSound.GetComponent<AudioSource>().clip, WorldAudioManager.AudioSourceType.Pickup, xfInThisParts);
		}
	}

	/// <summary>
	/// Remove a buff from the player
	/// </summary>
	/// <param name="removePlayerBuff">DataContract containing buff information from GameServer</param>
	/// <param name="playSound">Should we play the sound of the buff.</param>
	public void ProcessRemovePlayerBuff(Twitch.DataContracts.GameServer.RemovePlayerBuff removePlayerBuff, bool playSound)
	{
		PlayerBuff buff;
		// Removing an id that is not active does nothing: no event and no sound.
		if(ActiveBuffs.TryGetValue(removePlayerBuff.BuffId, out buff))
		{
			ActiveBuffs.Remove(removePlayerBuff.BuffId);
			if(BuffRemoved != null)
			{
				// Raised after removal, so handlers see HasBuff return false for this id.
				BuffRemoved(buff);
			}

			// Play stinger sound
			BuffResourceData buffSettings = GlobalResources.GetGlobalResources().GetBuffData(buff.Id);
			if(playSound && buffSettings != null && buffSettings.OnRemovedSound != null)
			{
				var xfInThisParts = localPlayer != null ? localPlayer.transform : remotePlayer.transform;

				WorldAudioManager.Instance.PlayAudio(buffSettings.OnRemovedSound.GetComponent<AudioSource>().clip, WorldAudioManager.AudioSourceType.Pickup, xfInThisParts);
			}
		}
	}

	/// <summary>
	/// Clears all buffs from the player.
	/// </summary>
	public void ClearBuffs()
	{
		// Clears silently: BuffRemoved is not raised and no removal sounds play.
		ActiveBuffs.Clear();
	}
}
