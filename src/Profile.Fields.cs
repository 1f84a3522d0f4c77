using UnityEngine;

public partial class Profile
{
	/// <summary>
	/// Four arrays and three single fields; the arrays are null until assigned.
	/// </summary>
	public UITextField[] CombatList;
	public UITextField Deaths;
	public UITextField[] KillList;
	public UITextField Plays;
	public UITextField[] PwnList;
	public UITextField Rank;
	public UITextField[] TimeList;
}
