using UnityEngine;

public partial class EnableTimer
{
	/// <summary>
	/// enableAt and EnableIn both start at 0, and nothing in this file derives one from the other.
	/// </summary>
	public float enableAt;
	public float EnableIn;
}
