using UnityEngine;

/// <summary>
/// Sets the colour of the widget or graphic on its object.
/// </summary>
public class UIColor : MonoBehaviour
{
	public Color color
	{
		get
		{
			UnityEngine.UI.Graphic graphic = GetComponent<UnityEngine.UI.Graphic>();
			if (graphic != null) return graphic.color;
			UIWidget widget = GetComponent<UIWidget>();
			return widget != null ? widget.color : Color.white;
		}
		set
		{
			UnityEngine.UI.Graphic graphic = GetComponent<UnityEngine.UI.Graphic>();
			if (graphic != null) graphic.color = value;
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) widget.color = value;
		}
	}
}
