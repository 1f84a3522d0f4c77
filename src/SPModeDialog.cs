/*
 * Single-player mode dialog view that shows a "new" marker on the TD mode button until the player
 * has seen that mode, keeping the seen state in PlayerPrefsTG.
 */
using UnityEngine;
using IxroNix;

public partial class SPModeDialog : BaseView
{
	public static string PREFAB_PATH = "Prefabs/UI/SPModeDialog";

	public SPModeDialog()
	{
		DescriptionWidth = 250;
	}

	public void CheckForNewGameModes()
	{
		// The marker shows when the key is missing or holds false, and hides once it holds true.
		TDButtonNewIndicator.SetActive(PlayerPrefsTG.HasKey(TDNewPlayerPrefsStr) ?  !PlayerPrefsTG.GetBool(TDNewPlayerPrefsStr) : true);
	}

	public void DisableNewIndicator(SPModeDialogMediator.SpMode type)
	{
		switch (type)
		{
			case SPModeDialogMediator.SpMode.ExploreMapMode:

				break;
			case SPModeDialogMediator.SpMode.AnnihilatorMode:
				
				break;
			// Only TD mode has a marker; storing true keeps it hidden on later checks.
			case SPModeDialogMediator.SpMode.TdMode:
				TDButtonNewIndicator.SetActive(false);
				PlayerPrefsTG.SetBool(TDNewPlayerPrefsStr, true);
				break;
			default:
				break;
		}

		
	}
}
