using UnityEngine;

public partial class UITextField
{
	public BoxCollider fitCollider;
	public Vector3 colliderPrevSize;
	public int startingFontSize;
	public bool inited;
	public Twitch.LocStrings LocStringId; // also: int=1
	public TextMesh mesh;
	public MeshRenderer meshRenderer; // also: Renderer=3
	public int MinimumFontSize;
	public UIPanel parentPanel;
	public string rawText;
	public float ShrinkToWidth;
	public bool UseColliderFit;
	public float WrapToWidth;
}
