using System.Collections.Generic;
using Twitch.Client.Shared.Model.Popup;

namespace Twitch.Client.Shared.Views
{
	public partial class ErrorDialog
	{
		public ErrorDialogData Current;
		/// <summary>
		/// A queue, so deferred errors come out in the order they were added.
		/// </summary>
		public Queue<ErrorDialogData> DeferredErrors;
	}
}
