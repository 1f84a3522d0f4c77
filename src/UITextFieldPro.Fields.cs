using TMPro;
using UnityEngine;

public partial class UITextFieldPro
{
	public BoxCollider fitCollider;
	public Vector3 colliderPrevSize;
	/// <summary>
	/// A float to match TextMeshPro sizes. MinimumFontSize stays an int and widens implicitly in
	/// comparisons.
	/// </summary>
	public float startingFontSize;
	public bool inited;
	public Twitch.LocStrings LocStringId;
	public TextMeshPro mesh;
	public MeshRenderer meshRenderer;
	public int MinimumFontSize;
	public UIPanel parentPanel;
	public string rawText;
	public float ShrinkToWidth;
	public bool UseColliderFit;
	public float WrapToWidth;
}
