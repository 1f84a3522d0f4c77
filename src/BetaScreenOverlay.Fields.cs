using UnityEngine;
using UnityEngine.UI;

public partial class BetaScreenOverlay
{
	public Canvas canvas;
	public LoadingOverlay loadingOverlay;
}
