using IxroNix;
using UnityEngine;

public partial class GameplayHUD
{
	/// <summary>
	/// These are private but marked SerializeField, so Unity fills them while other classes cannot
	/// reach them.
	/// </summary>
	[SerializeField] private RoundTimerDisplay roundTimerDisplay;
	[SerializeField] private AmmoDisplay ammoDisplay;
	[SerializeField] private GrenadeAmmoDisplay grenadeAmmoDisplay;
	[SerializeField] private HealthDisplay healthDisplay;
	[SerializeField] private SprintDisplay sprintDisplay;
	[SerializeField] private BuffDisplay buffDisplay;
	[SerializeField] private AwardNotificationDisplay awardNotificationDisplay;
	[SerializeField] private Minimap minimapDisplay;
}
