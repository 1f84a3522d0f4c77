/*
 * Shows a popup that lists retention awards, one row per award, and resizes its background,
 * border, title and button to fit the number of rows. Create loads and parents the prefab, then
 * Show fills the rows using offsets that Awake has already measured from the template. Pressing
 * the OK button destroys the popup and then runs the stored callback.
 */
using System;
using UnityEngine;
using Twitch;
using Twitch.DataContracts.HomeServer;

public partial class UI_DailyRewardPopup : MonoBehaviour {
	const float extraRowHeight = 4;

	partial class DailyRewardRow
	{
		public DailyRewardRow (Transform trans) {
			gameObject = trans.gameObject;
			AmountField = trans.Find("AmountField").GetComponent<UITextField>();
			DescriptionField = trans.Find("DescriptionField").GetComponent<UITextField>();
			Image = trans.Find("Image").GetComponent<UITexture>();
		}
		
		public void Show(string description, int amount, Texture image)
		{
			Image.mainTexture = image;
			DescriptionField.text = description;
			DescriptionField.WrapText(300);
			AmountField.text = "+" + amount;
		}
	}

	void Awake() {
		rowHeight = RewardTemplate.transform.Find("Background").localScale.y;
		extraHeight = BodyBackground.transform.localScale.y - rowHeight;
		rowOffsetY = 0.5f * BodyBackground.transform.localScale.y - RewardTemplate.transform.localPosition.y;
		titleOffsetY = 0.5f * BodyBackground.transform.localScale.y - TitleField.transform.localPosition.y;
		buttonOffsetY = 0.5f * BodyBackground.transform.localScale.y + OkButton.transform.localPosition.y;

		UIEventListener.Get(OkButton).onClick += onClick;
	}

	void onClick(GameObject go) {
		Destroy (gameObject);
		if (Callback != null) {
			Callback ();
		}
	}

	void Show(CheckRetentionAwardsResponse response, Action callback) {
		// With no awards the popup destroys itself, and the callback is neither stored nor run.
		if(response == null || response.Awards == null || response.Awards.Count == 0) {
			Destroy(gameObject);
			return;
		}
		// Rows overlap by extraRowHeight, so each row after the first adds rowHeight minus 4. With
		// rowHeight 40, extraHeight 20 and three awards, the height is 20 + 40 + 2*36 = 132.
		float bodyHeight = extraHeight + rowHeight + (response.Awards.Count - 1) * (rowHeight - extraRowHeight);

		GameObject rewardGO = RewardTemplate;
		for (int i = 0; i < response.Awards.Count; i++) {
			if(i > 0) {
				// The template itself becomes the first row, and each later row is cloned from the
				// previous one.
				rewardGO = (GameObject)Instantiate(rewardGO);
			}
			rewardGO.AttachToParent(RewardTemplate.transform.parent);
			rewardGO.transform.SetLocalPosition(float.NaN, 0.5f * bodyHeight - rowOffsetY + i * -(rowHeight - extraRowHeight));
			DailyRewardRow rewardRow = new DailyRewardRow(rewardGO.transform);

			string desc = GlobalGameData.Data.GameplayAwards[response.Awards[i].First].Description;

			Texture tex = null;
			int num = 0;
			var package = response.Awards[i].Second;
			// Coins win over credits, and a package with neither shows an amount of 0 and no icon.
			if(package.Coins > 0) {
				num = package.Coins;
				tex = CoinIcon;
			} else if(package.Credits > 0) {
				num = package.Credits;
				tex = CreditIcon;
			}
			rewardRow.Show(desc, num, tex);
		}

		BodyBackground.transform.SetLocalScale(float.NaN, bodyHeight);
		Border.transform.SetLocalScale(float.NaN, bodyHeight + 2 * extraRowHeight);
		TitleField.transform.SetLocalPosition(0, .5f * bodyHeight - titleOffsetY);
		OkButton.transform.SetLocalPosition(0, -.5f * bodyHeight + buttonOffsetY);

		Callback = callback;
	}

	public static void Create(CheckRetentionAwardsResponse response, Action callback) {
		UnityEngine.Object popup = ResourceBundle.Load("Prefabs/UI/Popups/DailyRewardPopup");
		GameObject go = (GameObject)Instantiate(popup);
		go.AttachToParent(UIManager.Instance.PopupContainer);
		go.GetComponent<UI_DailyRewardPopup>().Show(response, callback);
	}
}
