using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class UI_PlayerBoosters
{
	public partial class InternalBoosterDisplay
	{
		public GameObject gameObject;
		public UITexture Icon;
		public UITextField PercentageField;
		public UITextField TimeField;
	}

	public GameObject BoosterContainer;
	/// <summary>
	/// Holds one display per category. Add throws ArgumentException on a duplicate key, while the
	/// indexer replaces the entry.
	/// </summary>
	public Dictionary<BoosterCategories, UI_PlayerBoosters.InternalBoosterDisplay> boosterDisplays;
	public GameObject BoosterTemplate;
	public float BoosterWidth;
}
