using UnityEngine;

public partial class TextTooltip
{
	public UnityEngine.UI.Text Text;
}
