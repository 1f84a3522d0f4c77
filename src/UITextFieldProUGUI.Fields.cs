using UnityEngine;
using TMPro;

public partial class UITextFieldProUGUI
{
	public BoxCollider fitCollider;
	public Vector3 colliderPrevSize;
	public float startingFontSize;
	public bool inited;
	public Twitch.LocStrings LocStringId;
	public TextMeshProUGUI mesh;
	public MeshRenderer meshRenderer; // also: Renderer=3
	public int MinimumFontSize;
	public UIPanel parentPanel;
	public string rawText;
	public float ShrinkToWidth; // also: int=1
	public bool UseColliderFit;
	public float WrapToWidth; // also: int=1
}
