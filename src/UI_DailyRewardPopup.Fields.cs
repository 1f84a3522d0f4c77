using System;
using UnityEngine;
using Twitch;
using Twitch.DataContracts.HomeServer;

public partial class UI_DailyRewardPopup
{
	partial class DailyRewardRow
	{
		/// <summary>
		/// With no access modifier, DailyRewardRow is private to UI_DailyRewardPopup.
		/// </summary>
		public GameObject gameObject;
		public UITextField AmountField;
		public UITextField DescriptionField;
		public UITexture Image;
	}

	public UISlicedSprite BodyBackground;
	public UISlicedSprite Border;
	public UITextField TitleField;
	public UIButton OkButton;
	/// <summary>
	/// Null until assigned, and invoking it while null throws NullReferenceException.
	/// </summary>
	public Action Callback;
	public float extraHeight;
	public float buttonOffsetY;
	public Texture CoinIcon;
	public Texture CreditIcon;
	public GameObject RewardTemplate;
	public float rowHeight;
	public float rowOffsetY;
	public float titleOffsetY;
}
