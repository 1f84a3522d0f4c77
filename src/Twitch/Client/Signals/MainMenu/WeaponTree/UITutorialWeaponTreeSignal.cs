/*
 * Declares a namespaced, parameterless StrangeIoC signal with an explicit base constructor call.
 */
using strange.extensions.signal.impl;
namespace Twitch.Client.Signals.MainMenu.WeaponTree
{
	public class UITutorialWeaponTreeSignal : Signal 
	{
		public UITutorialWeaponTreeSignal() : base() {}
	}
}
