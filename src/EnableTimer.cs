/*
 * Once EnableIn seconds have passed since Awake, disables itself and calls NGUITools.SetActive on
 * itself.
 */
using UnityEngine;

[AddComponentMenu("Utilities/Enable Timer")]
public partial class EnableTimer : MonoBehaviour
{
	private void Awake()
	{
		enableAt = Time.time + EnableIn;
	}

	private void Update()
	{
		if (Time.time >= enableAt)
		{
			base.enabled = false;
			NGUITools.SetActive(this, true);
		}
	}
}
