using Mathf = UnityEngine.Mathf;
using RangeAttribute = UnityEngine.RangeAttribute;
using MonoBehaviour = UnityEngine.MonoBehaviour;
using AnimationCurve = UnityEngine.AnimationCurve;
using UnityEngine;
using Twitch;

public partial class BuffTableEntry
{
	public static string PREFAB_PATH;
	public UITextField BuffNameLabel;
	public UITextField BuffValueLabel;
}
