using UnityEngine;

/// <summary>
/// Two-colour gradient tint of a uGUI graphic, from FromColor to ToColor.
/// </summary>
public class UIGradient : MonoBehaviour
{
	public Color FromColor = Color.white;
	public Color ToColor = Color.white;
}
