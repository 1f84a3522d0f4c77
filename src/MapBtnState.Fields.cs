using UnityEngine;

public partial class MapBtnState
{
	/// <summary>
	/// Two materials and two state objects, none initialised here.
	/// </summary>
	public Material defaultMat;
	public Material InactiveMat;
	public GameObject HoverObject;
	public GameObject ClickedObject;
}
