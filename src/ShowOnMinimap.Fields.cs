using UnityEngine;
using ZALDATEC;

public partial class ShowOnMinimap
{
	public AiItem aiItem;
	public GameSession gameSession;
	public bool lockToMapEdge;
	public Texture2D minimapIcon;
	public Color minimapIconColor;
	public bool strategicOverlayOnly;
}
