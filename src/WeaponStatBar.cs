/*
 * Shows a stat name, its value rounded to one decimal with optional units, and a bar whose x scale
 * is the value's share of a best value, measured against the width recorded in Awake.
 */
using UnityEngine;

public partial class WeaponStatBar : MonoBehaviour
{
	private void Awake()
	{
		this.defaultWidth = this.ProgressBar.transform.localScale.x;
	}

	public void UpdateData(string statName, float statValue, float maxStatValue, string units = null)
	{
		this.StatName.text = statName;
		// A null units string adds nothing to the concatenation.
		this.StatValue.text = ClientStringUtilities.DecimalRounding(statValue, 1) + units;
		// For example, width 200, value 30 and best 60 give a ratio of 0.5 and an x scale of 100.
		// A value above the best is clamped to 200, and the 0.001 floor keeps a zero value at 0.2.
		float num = statValue / maxStatValue;
		num = Mathf.Max(num, 0.001f);
		this.ProgressBar.transform.localScale = new Vector3(Mathf.Max(Mathf.Min(this.defaultWidth, num * this.defaultWidth), 0f), 6f, 1f);
	}

	public void SetClip(float UpperClip, float LowerClip)
	{
		this.StatName.SetClip(UpperClip, LowerClip);
		this.StatValue.SetClip(UpperClip, LowerClip);
	}
}
