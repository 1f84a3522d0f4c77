/*
 * Shows sprint as a fill amount, shows the gradients only while sprint is available, and dims the
 * icon when not sprinting.
 */
using UnityEngine;
using UnityEngine.UI;
using IxroNix;

public partial class SprintDisplay : MonoBehaviour
{
	public void SetSprint(float f, bool isSprintAvailable, bool areWeSprinting)
	{
		fill.fillAmount = f;
		gradient.enabled = isSprintAvailable;
		gradientBG.enabled = isSprintAvailable;
		icon.color = (areWeSprinting ? ColorTG.FromHex(0xffffff, 1f) : ColorTG.FromHex(0xffffff, 0.5f));
	}
}
