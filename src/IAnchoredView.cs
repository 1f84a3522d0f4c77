using UnityEngine;

public interface IAnchoredView
{
	Transform GetAnchor(AnchorDirection direction);
}
