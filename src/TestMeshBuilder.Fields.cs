using UnityEngine;

public partial class TestMeshBuilder
{
	/// <summary>
	/// Starts empty rather than null, so it can be appended to or shown without a null check.
	/// </summary>
	public string debugText = "";
}
