using IxroNix;
using TMPro;
using Twitch;
using UnityEngine;

/// <summary>
/// The HUD's pwn picker: one slot per pwn in the player's loadout.
/// </summary>
public class PwnPickerPanel : UIGenericFadePanel
{
	[SerializeField] private TextMeshProUGUI[] slotLabels = new TextMeshProUGUI[0];

	// Names each slot after the loadout's pwn; empty slots stay blank (all of them before the login).
	public void Init()
	{
		if (ProfileManager.Profile == null) return;
		var slots = ProfileManager.Profile.PWNs.Loadout.Slots;
		for (int i = 0; i < slotLabels.Length; i++)
		{
			string pwnId = i < slots.Count ? slots[i] : null;
			PwnDefinition pwnDef;
			string label = (!string.IsNullOrEmpty(pwnId) && GlobalGameData.Data.PwnsByID.TryGetValue(pwnId, out pwnDef)) ? pwnDef.Name : string.Empty;
			if (slotLabels[i] != null)
			{
				slotLabels[i].SetText(label);
			}
		}
	}
}
