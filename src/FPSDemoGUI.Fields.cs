using UnityEngine;

public partial class FPSDemoGUI
{
	public GameObject currentInstance;
	/// <summary>
	/// currentNomber is a plain int with no bounds check against Prefabs.Length here.
	/// </summary>
	public int currentNomber;
	public float dpiScale;
	public GUIStyle guiStyleHeader;
	public float sunIntensity;
	public GameObject[] Prefabs;
	public float reactivateTime;
	public Light Sun;
	public GameObject Gun;
	public Transform muzzleFlashPoint;
}
