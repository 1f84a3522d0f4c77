using UnityEngine;
using TMPro;

public partial class UITextFieldProUGUI
{
	public BoxCollider fitCollider;
	public Vector3 colliderPrevSize;
	public float startingFontSize;
	public bool inited;
	public Twitch.LocStrings LocStringId;
	/// <summary>
	/// The fields match UITextFieldPro except mesh, which here is the canvas-based TextMeshProUGUI.
	/// </summary>
	public TextMeshProUGUI mesh;
	public MeshRenderer meshRenderer;
	public int MinimumFontSize;
	public UIPanel parentPanel;
	public string rawText;
	public float ShrinkToWidth;
	public bool UseColliderFit;
	public float WrapToWidth;
}
