using UnityEngine;

public partial class FPSDemoGUI
{
	public GameObject currentInstance; // also: Object=2
	public int currentNomber;
	public float dpiScale; // also: int=27
	public GUIStyle guiStyleHeader;
	public float sunIntensity;
	public GameObject[] Prefabs;
	public float reactivateTime;
	public Light Sun;
	public GameObject Gun;
	public Transform muzzleFlashPoint;
}
