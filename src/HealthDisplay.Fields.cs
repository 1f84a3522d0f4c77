using IxroNix;
using UnityEngine;

public partial class HealthDisplay
{
	public int lastArmor;
	public int lastHealth;
	public int lastMaxArmor;
	public int lastMaxHealth;
}
