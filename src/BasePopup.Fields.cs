using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

public partial class BasePopup
{
	public Signal<IPopupData, bool> PopupSignal;
	public UIAnchor Anchor;
}
