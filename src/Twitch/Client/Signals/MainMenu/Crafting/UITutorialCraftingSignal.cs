/*
 * Declares a parameterless signal inside a namespace, plus two global-namespace signals that each
 * carry a UITutorialRegisterTargetVO payload.
 */
using strange.extensions.signal.impl;
namespace Twitch.Client.Signals.MainMenu.Crafting
{
	public class UITutorialCraftingSignal : Signal 
	{
		public UITutorialCraftingSignal() : base() {}
	}
}

public class UITutorialRegisterTargetSignal : Signal<UITutorialRegisterTargetVO> { }
public class UITutorialShowTargetSignal : Signal<UITutorialRegisterTargetVO> { }
