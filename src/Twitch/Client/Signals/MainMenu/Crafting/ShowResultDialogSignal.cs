/*
 * Declares a namespaced StrangeIoC signal carrying one bool, with an explicit parameterless
 * constructor.
 */
using strange.extensions.signal.impl;
namespace Twitch.Client.Signals.MainMenu.Crafting
{
	public class ShowResultDialogSignal : Signal<bool> 
	{
		public ShowResultDialogSignal() : base() {}
	}
}
