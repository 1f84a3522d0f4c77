/*
 * Tutorial step that ends when the crafting result dialog is hidden. Its listener is added before
 * base.Execute.
 */
using System;
using strange.extensions.command.impl;
using Twitch.Client.Signals.MainMenu.Crafting;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
	public class UITutorialCraftingResultCommand : UITutorialCommand
	{
		[Inject]
		public ShowResultDialogSignal ShowResultDialogSignal
		{
			get;
			set;
		}

		public override void Execute()
		{
			ShowResultDialogSignal.AddListener(OnCraftingDialogReady);
			base.Execute();
		}

		private void OnCraftingDialogReady(Boolean toShow)
		{
			// A true value means the dialog is being shown and is ignored; only a false value
			// unsubscribes and releases.
			if (!toShow)
			{
				ShowResultDialogSignal.RemoveListener(OnCraftingDialogReady);
				Release();
			}
		}
	}
}
