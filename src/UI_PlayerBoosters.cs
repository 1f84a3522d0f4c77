/*
 * Builds a HUD row with one display per active booster category in the profile, each cloned from a
 * template and showing a downloaded icon, the bonus percentage and the time left. UpdateBoosters
 * clears and rebuilds the whole row, while AddBooster and RemoveBooster change one entry and
 * re-lay out the rest. Displays are keyed by category, so each category has at most one display.
 * The Token category gets no display. Layout places the displays left to right from the template's
 * position, BoosterWidth apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class UI_PlayerBoosters : Navigable
{
	public UI_PlayerBoosters()
	{
		this.BoosterWidth = 80f;
		this.boosterDisplays = new Dictionary<BoosterCategories, UI_PlayerBoosters.InternalBoosterDisplay>();
	}

	public void UpdateBoosters()
	{
		this.ClearBoosters();
		Debug.Log(string.Empty + ProfileManager.Profile);
		BoosterCategories[] categories = ProfileManager.Profile.Boosters.ByCategory.Keys.ToArray<BoosterCategories>();
		foreach (BoosterCategories boosterCat in categories)
		{
			this.AddBooster(boosterCat);
		}
	}

	public void AddBooster(BoosterCategories boosterCat)
	{
		// The profile lookup runs before the Token check and throws if the category is absent.
		Booster booster = ProfileManager.Profile.Boosters.ByCategory[boosterCat];
		if (boosterCat == BoosterCategories.Token)
		{
			return;
		}
		// The multiplier is truncated to a whole percent: 1.25 gives "125%".
		string percentage = (int)(booster.BonusMultiplier * 100f) + "%";
		string time = ClientStringUtilities.MinutesToTimeString(booster.MinutesLeft);
		string imageUrl = this.getImageUrl(boosterCat);
		UI_PlayerBoosters.InternalBoosterDisplay newBoosterDisplay = this.GetNewBoosterDisplay();
		newBoosterDisplay.Init(imageUrl, percentage, time);
		// Dictionary.Add throws if this category already has a display.
		this.boosterDisplays.Add(boosterCat, newBoosterDisplay);
		this.UpdateBoosterLayout();
	}

	public void ClearBoosters()
	{
		foreach (UI_PlayerBoosters.InternalBoosterDisplay internalBoosterDisplay in this.boosterDisplays.Values)
		{
			UnityEngine.Object.Destroy(internalBoosterDisplay.gameObject);
		}
		// Destroyed displays need no relayout, since the row is now empty.
		this.boosterDisplays.Clear();
	}

	public void RemoveBooster(BoosterCategories boosterCat)
	{
		UI_PlayerBoosters.InternalBoosterDisplay internalBoosterDisplay = null;
		if (this.boosterDisplays.TryGetValue(boosterCat, out internalBoosterDisplay))
		{
			this.boosterDisplays.Remove(boosterCat);
			UnityEngine.Object.Destroy(internalBoosterDisplay.gameObject);
			this.UpdateBoosterLayout();
		}
	}

	public void UpdateBoosterLayout()
	{
		// Positions follow the dictionary's enumeration order; with width 80, three displays sit
		// at x, x+80 and x+160.
		Vector3 localPosition = this.BoosterTemplate.transform.localPosition;
		foreach (UI_PlayerBoosters.InternalBoosterDisplay internalBoosterDisplay in this.boosterDisplays.Values)
		{
			internalBoosterDisplay.gameObject.transform.localPosition = localPosition;
			localPosition.x += this.BoosterWidth;
		}
	}

	private UI_PlayerBoosters.InternalBoosterDisplay GetNewBoosterDisplay()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.BoosterTemplate);
		gameObject.transform.parent = this.BoosterContainer.transform;
		// Scale is reset after reparenting; the zero position is replaced by UpdateBoosterLayout.
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = Vector3.zero;
		NGUITools.SetEnabled(gameObject, true);
		UI_PlayerBoosters.InternalBoosterDisplay result = new UI_PlayerBoosters.InternalBoosterDisplay(gameObject.transform);
		return result;
	}

	private string getImageUrl(BoosterCategories cat)
	{
		switch (cat)
		{
		case BoosterCategories.Coin:
			return GlobalGameData.Data.GameSettings.BoosterCategoryHUDImage_Coins;
		case BoosterCategories.XP:
			return GlobalGameData.Data.GameSettings.BoosterCategoryHUDImage_XP;
		case BoosterCategories.PWN:
			return GlobalGameData.Data.GameSettings.BoosterCategoryHUDImage_PWNDropRate;
		}
		// Other categories get an empty URL, so Init requests no download and the icon stays
		// hidden.
		return string.Empty;
	}

	public partial class InternalBoosterDisplay
	{
		public InternalBoosterDisplay(Transform root)
		{
			this.gameObject = root.gameObject;
			// An "Icon" child is required, while the percentage and time fields are optional and
			// stay null when missing.
			this.Icon = root.Find("Icon").GetComponent<UITexture>();
			if (root.Find("PercentageField") != null)
			{
				this.PercentageField = root.Find("PercentageField").GetComponent<UITextField>();
			}
			if (root.Find("TimeField") != null)
			{
				this.TimeField = root.Find("TimeField").GetComponent<UITextField>();
			}
		}

		public void Init(string iconUrl, string percentage, string time)
		{
			// The icon stays hidden until onTextureDownloaded supplies its texture.
			this.Icon.enabled = false;
			if (!string.IsNullOrEmpty(iconUrl))
			{
				WebTextureManager.GetWebTexture(iconUrl, null, new WebTextureReadyCallback(this.onTextureDownloaded));
			}
			if (this.PercentageField != null)
			{
				this.PercentageField.text = percentage;
			}
			if (this.TimeField != null)
			{
				this.TimeField.text = time;
			}
		}

		private void onTextureDownloaded(WebTexture tex)
		{
			this.Icon.mainTexture = tex.Image;
			this.Icon.enabled = true;
		}
	}
}
