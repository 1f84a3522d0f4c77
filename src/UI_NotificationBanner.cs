/*
 * Shows timed banner textures for kills and reward drops, with an optional reward icon, background
 * and tinted effect meshes that fade together. ShowTexture sets the banner texture and a hide
 * deadline in hideSpecialAt. Update passes the seconds left into SetAlpha each frame. When alpha
 * reaches zero, SetAlpha hides everything and plays the next queued reward image, so several
 * images from one award appear one after another. Init records the effect renderers' original
 * tints and the icon's starting positions, which SetAlpha and ShowReward later read. Once a
 * non-English locale is known, the banner textures are replaced by locale-specific downloads.
 */
using System;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;
using UnityEngine;

[AddComponentMenu("Valvafen/UI/GameSession/Notification Banner")]
public partial class UI_NotificationBanner : Navigable
{
	public UI_NotificationBanner()
	{
		this.SecondsToShowKillBanner = 2.5f;
		this.SecondsToShowRewardBanner = 2.5f;
		this.rewardEffectRenderers = new List<Tuple2<MeshRenderer, Color>>();
		this.HolidayDropUnwrappedIconX = -100f;
		this.TutorialTopAnchorY = -40f;
		this.rewardIconQueue = new Queue<string>();
		// -1 means no fade is pending; Update only fades while this is above -1.
		this.hideSpecialAt = -1f;
		// Appended to each texture's name to form the locale-specific image request.
		this.imageSuffix = ".png";
	}

	public void Init()
	{
		MeshRenderer[] componentsInChildren = this.RewardEffects.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			// Text meshes are left out, so only non-text effect meshes get their tint faded.
			if (componentsInChildren[i].GetComponent<TextMesh>() == null)
			{
				// The original _TintColor is stored so that SetAlpha can derive each faded tint
				// from it rather than from an already faded one.
				this.rewardEffectRenderers.Add(new Tuple2<MeshRenderer, Color>(componentsInChildren[i], componentsInChildren[i].material.GetColor("_TintColor")));
			}
		}
		this.startingRewardIconX = this.RewardIcon.transform.localPosition.x;
		this.startingRewardEffectX = this.RewardEffects.transform.localPosition.x;
		this.RewardIcon.enabled = false;
		this.RewardBackground.enabled = false;
		// Starts hidden; the reward queue is empty here, so nothing is dequeued.
		this.SetAlpha(0f);
	}

	private void Update()
	{
		if (!this.loadingImages && LocDataManager.Locale != null)
		{
			// Set once a locale exists, so the downloads are requested only one time; for "en" the
			// early return also skips this frame's fade step.
			this.loadingImages = true;
			if (LocDataManager.Locale == "en")
			{
				return;
			}
			// Each callback overwrites the field when it arrives, so banners shown before the
			// download finishes use the bundled texture.
			WebTextureManager.GetLocaleSpecificWebTexture(this.InventoryFullTexture.name + this.imageSuffix, null, delegate(WebTexture tex)
			{
				this.InventoryFullTexture = tex.Image;
			});
			WebTextureManager.GetLocaleSpecificWebTexture(this.HeadshotTexture.name + this.imageSuffix, null, delegate(WebTexture tex)
			{
				this.HeadshotTexture = tex.Image;
			});
			WebTextureManager.GetLocaleSpecificWebTexture(this.NutshotTexture.name + this.imageSuffix, null, delegate(WebTexture tex)
			{
				this.NutshotTexture = tex.Image;
			});
			WebTextureManager.GetLocaleSpecificWebTexture(this.BackstabTexture.name + this.imageSuffix, null, delegate(WebTexture tex)
			{
				this.BackstabTexture = tex.Image;
			});
			WebTextureManager.GetLocaleSpecificWebTexture(this.RewardTexture.name + this.imageSuffix, null, delegate(WebTexture tex)
			{
				this.RewardTexture = tex.Image;
			});
			WebTextureManager.GetLocaleSpecificWebTexture(this.HolidayDropTexture.name + this.imageSuffix, null, delegate(WebTexture tex)
			{
				this.HolidayDropTexture = tex.Image;
			});
			WebTextureManager.GetLocaleSpecificWebTexture(this.HolidayDropUnwrappedTexture.name + this.imageSuffix, null, delegate(WebTexture tex)
			{
				this.HolidayDropUnwrappedTexture = tex.Image;
			});
			for (int i = 0; i < this.MultiKillTextures.Length; i++)
			{
				if (!(this.MultiKillTextures[i] == null))
				{
					// A for-loop variable is shared by every closure, so the index is copied and
					// each callback writes its own slot.
					int thisIndex = i;
					WebTextureManager.GetLocaleSpecificWebTexture(this.MultiKillTextures[thisIndex].name + this.imageSuffix, null, delegate(WebTexture tex)
					{
						this.MultiKillTextures[thisIndex] = tex.Image;
					});
				}
			}
		}
		if (this.hideSpecialAt > -1f)
		{
			// Seconds left until hiding, capped at 1, so the banner is opaque until the last
			// second and then fades linearly: shown at t=10 for 2.5 s gives a deadline of 12.5,
			// alpha 0.5 at t=12 and 0 at t=12.5.
			float num = this.hideSpecialAt - Time.time;
			float alpha = Mathf.Min(1f, num);
			this.SetAlpha(alpha);
		}
	}

	public void SetAlpha(float alpha)
	{
		this.Banner.alpha = alpha;
		this.RewardIcon.alpha = alpha;
		this.RewardBackground.alpha = alpha;
		foreach (Tuple2<MeshRenderer, Color> tuple in this.rewardEffectRenderers)
		{
			// Effect tints get an alpha 0.15 below the banner's.
			tuple.First.material.SetColor("_TintColor", tuple.Second.GetAlphadVersion(alpha - 0.15f));
		}
		// Zero or a negative overshoot ends the display: the deadline is cleared so Update stops
		// fading, and a queued reward starts; that call reaches SetAlpha(1), so this branch is not
		// re-entered.
		if (alpha <= 0f)
		{
			this.hideSpecialAt = -1f;
			this.Banner.enabled = false;
			this.RewardIcon.enabled = false;
			this.RewardBackground.enabled = false;
			foreach (Tuple2<MeshRenderer, Color> tuple2 in this.rewardEffectRenderers)
			{
				tuple2.First.enabled = false;
			}
			if (this.rewardIconQueue.Count > 0)
			{
				this.ShowReward(this.rewardIconQueue.Dequeue(), false);
			}
		}
	}

	public void ShowHeadshot()
	{
		this.ShowTexture(this.HeadshotTexture, this.SecondsToShowKillBanner);
		LocSoundPack.Instance.HeadshotKill.Play();
	}

	public void ShowNutshot()
	{
		this.ShowTexture(this.NutshotTexture, this.SecondsToShowKillBanner);
		LocSoundPack.Instance.NutshotKill.Play();
	}

	public void ShowBackstab()
	{
		this.ShowTexture(this.BackstabTexture, this.SecondsToShowKillBanner);
		LocSoundPack.Instance.BackstabKill.Play();
	}

	public void ShowKill()
	{
		// The first multi-kill texture is also the one ShowMultiKill uses for a single kill.
		this.ShowTexture(this.MultiKillTextures[0], this.SecondsToShowKillBanner);
		LocSoundPack.Instance.Kill.Play();
	}

	public void OnHolidayDrop()
	{
		this.ShowTexture(this.HolidayDropTexture, this.SecondsToShowRewardBanner);
	}

	public void ShowReward(AwardData awardData)
	{
		// Only these two award codes produce a banner; other awards are ignored.
		bool flag = awardData.AwardCode == GameplayAwardCodes.AvatarEquipmentReceived || awardData.AwardCode == GameplayAwardCodes.LootReceived;
		if (!flag)
		{
			return;
		}
		LootPackage lootPackage = awardData.LootPackage;
		// Counts parts already owned plus rewards shown with an image this session; with 48 owned,
		// 2 shown and a maximum of 50, the inventory-full banner is shown instead.
		if (ProfileManager.Profile.Avatar.PartsByIndex.Count + this.inventoryPartsAwarded >= ProfileManager.Profile.Avatar.MaxParts)
		{
			this.ShowTexture(this.InventoryFullTexture, this.SecondsToShowRewardBanner);
			if (this.InventoryFullSound != null)
			{
				AudioItem.Create(this.InventoryFullSound);
			}
			return;
		}
		List<string> rewardImagesFromLoot = this.GetRewardImagesFromLoot(lootPackage);
		if (awardData.AwardCode == GameplayAwardCodes.LootReceived)
		{
			// Loot shows only its first image, in the holiday-drop layout.
			string imageUrl = (rewardImagesFromLoot.Count <= 0) ? string.Empty : rewardImagesFromLoot[0];
			this.ShowReward(imageUrl, true);
			if (awardData.LootPackage.Coins > 0)
			{
				// The coin or XP icon replaces the hidden reward icon; XP is checked last, so it
				// wins when both are present.
				this.RewardIcon.enabled = true;
				this.RewardIcon.mainTexture = this.CoinIcon;
			}
			if (awardData.LootPackage.GXP > 0)
			{
				this.RewardIcon.enabled = true;
				this.RewardIcon.mainTexture = this.XPIcon;
			}
		}
		else
		{
			if (rewardImagesFromLoot.Count > 0)
			{
				this.ShowReward(rewardImagesFromLoot[0], false);
			}
			// Remaining images are prefetched and queued; SetAlpha shows each one when the
			// previous banner fades out.
			for (int i = 1; i < rewardImagesFromLoot.Count; i++)
			{
				WebTextureManager.GetWebTexture(rewardImagesFromLoot[i], null, null);
				this.rewardIconQueue.Enqueue(rewardImagesFromLoot[i]);
			}
		}
	}

	private List<string> GetRewardImagesFromLoot(LootPackage loot)
	{
		// Portraits are gathered in the order parts, boosters, PWNs, weapons; IDs missing from the
		// game data are skipped, so the list may be shorter than the loot or empty.
		List<string> list = new List<string>();
		foreach (Tuple2<string, int> tuple in loot.AvatarParts)
		{
			if (GlobalGameData.Data.AvatarPartsByID.ContainsKey(tuple.First))
			{
				list.Add(GlobalGameData.Data.AvatarPartsByID[tuple.First].PortraitImage);
			}
		}
		foreach (string key in loot.Boosters)
		{
			if (GlobalGameData.Data.BoostersByID.ContainsKey(key))
			{
				list.Add(GlobalGameData.Data.BoostersByID[key].PortraitImage);
			}
		}
		foreach (string key2 in loot.PWNs)
		{
			if (GlobalGameData.Data.PwnsByID.ContainsKey(key2))
			{
				list.Add(GlobalGameData.Data.PwnsByID[key2].PortraitImage);
			}
		}
		foreach (string key3 in loot.Weapons)
		{
			if (GlobalGameData.Data.WeaponsByID.ContainsKey(key3))
			{
				list.Add(GlobalGameData.Data.WeaponsByID[key3].PortraitImage);
			}
		}
		return list;
	}

	public void ShowReward(string imageUrl, bool isHolidayDrop)
	{
		if (!string.IsNullOrEmpty(imageUrl))
		{
			// This counter feeds the inventory-full check in ShowReward(AwardData).
			this.inventoryPartsAwarded++;
		}
		Texture texture = (!isHolidayDrop) ? this.RewardTexture : this.HolidayDropUnwrappedTexture;
		float x = (!isHolidayDrop) ? this.startingRewardIconX : this.HolidayDropUnwrappedIconX;
		// The effects move by the same offset as the icon so they stay aligned: with the icon at
		// 50, effects at 60 and the unwrapped X at -100, the effects go to -90.
		float x2 = (!isHolidayDrop) ? this.startingRewardEffectX : (this.startingRewardEffectX + (this.HolidayDropUnwrappedIconX - this.startingRewardIconX));
		// NaN leaves the Y and Z coordinates unchanged.
		this.RewardIcon.transform.SetLocalPosition(x, float.NaN, float.NaN);
		this.RewardEffects.transform.SetLocalPosition(x2, float.NaN, float.NaN);
		this.ShowTexture(texture, this.SecondsToShowRewardBanner);
		// ShowTexture disables the icon and background, so the reward parts are re-enabled after
		// it; the icon stays hidden until its image downloads.
		this.RewardIcon.enabled = false;
		this.RewardIcon.mainTexture = null;
		this.RewardBackground.enabled = true;
		foreach (Tuple2<MeshRenderer, Color> tuple in this.rewardEffectRenderers)
		{
			tuple.First.enabled = true;
		}
		LocSoundPack.Instance.RewardReceived.Play();
		if (!string.IsNullOrEmpty(imageUrl))
		{
			WebTextureManager.GetWebTexture(imageUrl, null, new WebTextureReadyCallback(this.onImageDownloaded));
		}
		if (this.RewardSound != null)
		{
			AudioItem.Create(this.RewardSound);
		}
	}

	private void onImageDownloaded(WebTexture tex)
	{
		// A late download is dropped if the banner has faded out or the inventory-full banner has
		// replaced it.
		if (this.RewardIcon.alpha > 0f && this.Banner.mainTexture != this.InventoryFullTexture)
		{
			this.RewardIcon.enabled = true;
			this.RewardIcon.mainTexture = tex.Image;
		}
	}

	public void ShowMultiKill(int kills)
	{
		// Valid counts run from 1 to Length-1; for five textures, kills 1–4 use indices 0–3.
		if (kills < 1 || kills > this.MultiKillTextures.Length - 1)
		{
			return;
		}
		this.ShowTexture(this.MultiKillTextures[kills - 1], this.SecondsToShowKillBanner);
	}

	private void ShowTexture(Texture tex, float secondsShown)
	{
		// A null texture leaves the current banner and its timing untouched.
		if (tex == null)
		{
			return;
		}
		this.Banner.mainTexture = tex;
		this.Banner.enabled = true;
		this.RewardIcon.enabled = false;
		this.RewardBackground.enabled = false;
		// The banner is scaled to the texture's pixel size.
		this.Banner.transform.SetLocalScale((float)tex.width, (float)tex.height, float.NaN);
		this.hideSpecialAt = Time.time + secondsShown;
		this.SetAlpha(1f);
		if (GameplayTutorialManager.Enabled)
		{
			this.TopAnchor.relativeOffsetPixelAdjust = new Vector2(0f, this.TutorialTopAnchorY);
		}
	}
}
