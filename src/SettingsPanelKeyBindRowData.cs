/*
 * Key-binding row data holding two pending key codes against the codes stored in its KeyBind.
 * IsChanged compares the pending codes with the KeyBind. Save writes each changed slot into the
 * profile's key-binding settings before committing the codes to the KeyBind.
 */
using System;
using System.Linq;
using Twitch.DataContracts.Profile;
using UnityEngine;

public class SettingsPanelKeyBindRowData : SettingsPanelRowData
{
	public KeyBind KeyBind;

	public KeyId Id;

	public KeyCode Key1Code;

	public KeyCode Key2Code;

	public Action<KeyBind, int, KeyCode> Callback
	{
		get;
		private set;
	}

	public Action<SimpleDialogData> OnClickCallback
	{
		get;
		private set;
	}

	public Action OnEscapePressed
	{
		get;
		private set;
	}

	public SettingsPanelKeyBindRowData(KeyBind keyBind, Action<KeyBind, int, KeyCode> callback, Action<SimpleDialogData> onClickCallback, Action onEscapePressed)
		: base(string.Empty, SettingsPanelRowType.KeyBind)
	{
		KeyBind = keyBind;
		Id = keyBind.Id;
		// Replaces the empty label given to the base with the binding's key name.
		Label = keyBind.KeyName;
		Key1Code = keyBind.KeyCode1;
		Key2Code = keyBind.KeyCode2;
		Callback = callback;
		OnClickCallback = onClickCallback;
		OnEscapePressed = onEscapePressed;
	}

	/// <summary>
	/// With wasReset, the pending codes are reloaded from the KeyBind, dropping unsaved edits; the
	/// row UI is refreshed either way.
	/// </summary>
	public void Update(bool wasReset)
	{
		if (wasReset)
		{
			Key1Code = KeyBind.KeyCode1;
			Key2Code = KeyBind.KeyCode2;
		}
		Row.Apply(this);
	}

	public override bool IsChanged
	{
		get
		{
			return KeyBind.KeyCode1 != Key1Code || KeyBind.KeyCode2 != Key2Code;
		}
	}

	public override void Save()
	{
		// Slot 0 holds the first key and slot 1 the second; unchanged slots are not written.
		if (KeyBind.KeyCode1 != Key1Code)
		{
			SetKeyBind(0, Key1Code);
		}
		if (KeyBind.KeyCode2 != Key2Code)
		{
			SetKeyBind(1, Key2Code);
		}
		KeyBind.KeyCode1 = Key1Code;
		KeyBind.KeyCode2 = Key2Code;
	}

	private void SetKeyBind(int slot, KeyCode keyCode)
	{
		// SingleOrDefault throws if two entries share this id and slot; adding only when no match
		// exists keeps each id and slot pair unique.
		ProfileKeyBindSetting profileKeyBindSetting = ProfileManager.Profile.Settings.KeyBindingSettings.SingleOrDefault((ProfileKeyBindSetting o) => o.Id == (int)Id && o.Slot == slot);
		if (profileKeyBindSetting != null)
		{
			profileKeyBindSetting.KeyCode = (int)keyCode;
			return;
		}
		profileKeyBindSetting = new ProfileKeyBindSetting();
		profileKeyBindSetting.Id = (int)Id;
		profileKeyBindSetting.Slot = slot;
		profileKeyBindSetting.KeyCode = (int)keyCode;
		ProfileManager.Profile.Settings.KeyBindingSettings.Add(profileKeyBindSetting);
	}
}
