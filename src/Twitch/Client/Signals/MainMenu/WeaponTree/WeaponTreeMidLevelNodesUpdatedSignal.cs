/*
 * Declares a namespaced parameterless StrangeIoC signal; listeners receive no arguments when
 * dispatched.
 */
using strange.extensions.signal.impl;
namespace Twitch.Client.Signals.MainMenu.WeaponTree
{
	public class WeaponTreeMidLevelNodesUpdatedSignal : Signal 
	{
		public WeaponTreeMidLevelNodesUpdatedSignal() : base() {}
	}
}
