using UnityEngine;

public partial class UITextField
{
	public BoxCollider fitCollider;
	public Vector3 colliderPrevSize;
	/// <summary>
	/// An int here, while the TextMeshPro variants keep this size as a float.
	/// </summary>
	public int startingFontSize;
	public bool inited;
	public Twitch.LocStrings LocStringId;
	public TextMesh mesh;
	public MeshRenderer meshRenderer;
	public int MinimumFontSize;
	public UIPanel parentPanel;
	public string rawText;
	public float ShrinkToWidth;
	public bool UseColliderFit;
	public float WrapToWidth;
}
