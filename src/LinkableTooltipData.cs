using UnityEngine;

public partial class LinkableTooltipData : MonoBehaviour {
}
