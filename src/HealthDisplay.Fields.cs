using IxroNix;
using UnityEngine;

public partial class HealthDisplay
{
	/// <summary>
	/// These start at 0 until first assigned.
	/// </summary>
	public int lastArmor;
	public int lastHealth;
	public int lastMaxArmor;
	public int lastMaxHealth;
	public UIFillAmount healthFill;
	public UIFillAmount armorFill;
	public TMPro.TextMeshProUGUI healthText;
	public TMPro.TextMeshProUGUI armorText;
	public GameObject armorTextRoot;
}
