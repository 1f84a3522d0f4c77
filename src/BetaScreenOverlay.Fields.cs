using UnityEngine;
using UnityEngine.UI;

public partial class BetaScreenOverlay
{
	public Canvas canvas;
	public LoadingOverlay loadingOverlay;
	public RawImage betaBackground;
	public Image betaImage;
	public Image betaPanel;
	public Text betaText;
	public RectTransform disclaimerTransform;
}
