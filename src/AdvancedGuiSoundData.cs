using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "AdvancedGuiSoundData")]
public class AdvancedGuiSoundData : ScriptableObject
{
	[SerializeField]
	public List<GuiSoundObject> GuiSounds = new List<GuiSoundObject>();
	
	public GuiSoundObject GetGuiSound( GuiSoundObject.GuiSoundCategory category )
	{
		for (int i = 0; i < GuiSounds.Count; i++)
		{
			if (GuiSounds[i].soundCategory == category)
			{
				// A redirect returns the other category's settings; two categories that redirect
				// to each other recurse without end.
				if (GuiSounds[i].useOtherSettings != GuiSoundObject.GuiSoundCategory.None)
				{
					return GetGuiSound(GuiSounds[i].useOtherSettings); //We wan't to use the settings from another gui object
				}

				return GuiSounds[i];//we found our category, break out
			}
		}

		// If we got here, then we didn't find our category or 'DefaultButton' category
		// Can't be sure DefaultButton was defined, so we need a 2nd loop?
		for (int i = 0; i < GuiSounds.Count; i++)
		{
			if (GuiSounds[i].soundCategory == GuiSoundObject.GuiSoundCategory.DefaultButton)
			{
				return GuiSounds[i];//we found our category, break out
			}
		}

		// Null when neither the category nor DefaultButton exists; callers in the manager do not
		// check for it.
		return null;
	}
}

[System.Serializable]
public class GuiSoundObject
{
	public enum GuiSoundCategory
	{
		None,
		DefaultButton,
		PlayButton,
		MainMenuButton,
		WeaponTreeButton,
		NavbarButtons,
		MediumButton,
		SmallButton,
		YesButton,
		NoButton,
		OkButton,
		CancelButton,
		ExitButton,
		BuyButton,
		SellButton,
		GamemodeSelection,
		PopupButton,
		SettingsButton,
		Backbutton,
		Equipbutton,
		Respawnbutton,
	}

	[SerializeField]
	public GuiSoundCategory soundCategory;

	public GuiSoundCategory useOtherSettings;
	public List<AudioClip> OnClickSound = new List<AudioClip>();
	public List<AudioClip> OnHoverSound = new List<AudioClip>();

	public AudioClip GetClickSound()
	{
		if (OnClickSound.Count > 0)
		{
			// Random.Range with int bounds leaves out the upper bound, so every index in the list
			// can be picked.
			return OnClickSound[Random.Range(0, OnClickSound.Count)];
		}

		return null;
	}

	public AudioClip GetHoverSound()
	{
		if (OnHoverSound.Count > 0)
		{
			return OnHoverSound[Random.Range(0, OnHoverSound.Count)];
		}

		return null;
	}
}
