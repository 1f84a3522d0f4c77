using UnityEngine;

public partial class CameraFXBox
{
	public bool cameraInBox;
	public Color FillColor;
	public Color WireColor;
	/// <summary>
	/// Defaults to "Default" when the field is not set elsewhere.
	/// </summary>
	public string PostProcessSetName = "Default";
}
