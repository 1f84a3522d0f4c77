/*
 * Applies TextColor to the GUIText material once, on Awake.
 */
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public partial class UI_TextColorSetter : MonoBehaviour
{
	void Awake()
	{
		GetComponent<GUIText>().material.color
			= this.TextColor;
	}
}
