/*
 * Shows "On" or "Off" on this TextMesh whenever the box changes state. Nothing is written until
 * the first change, and the listener is removed on destroy.
 */
using UnityEngine;

public partial class UI_TextToCheckBox : MonoBehaviour
{
	public void Start()
	{
		this.text = this.GetComponent<TextMesh>();
		this.box.onStateChange += this.ToggleText;
	}

	void ToggleText(bool value)
	{
		// Change text
		if(value)
		{
			this.text.text = "On";
		}
		else
		{
			this.text.text = "Off";
		}
	}

	void OnDestroy()
	{
		this.box.onStateChange -= this.ToggleText;
	}
}
