/*
 * Enables this object's renderer and light only when the quality level is at least
 * enabledAtQualityLevel, checked at Start and on each Check call.
 */
using UnityEngine;

public partial class QualityDependentObject : MonoBehaviour
{
	private void Start()
	{
		Check();
	}

	public void Check()
	{
		if (GetComponent<Renderer>() != null)
		{
			GetComponent<Renderer>().enabled = QualitySettings.GetQualityLevel() >= enabledAtQualityLevel;
		}
		if (GetComponent<Light>() != null)
		{
			GetComponent<Light>().enabled = QualitySettings.GetQualityLevel() >= enabledAtQualityLevel;
		}
	}

	/// <summary>
	/// Unity calls Reset when the component is added or reset in the editor.
	/// </summary>
	public void Reset()
	{
		if (GetComponent<Renderer>() == null && GetComponent<Light>() == null)
		{
			Debug.LogError("The QualityDependentObject must be added to an object with a renderer or light.");
		}
	}
}
