using System.Collections.Generic;
using Twitch.Client.Shared.Views;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Twitch.Client.Shared.Views
{
	public partial class AlertMessageOverlayMediator
	{
		public GUIStyle alertLabelGUIStyle;
		/// <summary>
		/// A linked list, so messages can be removed from either end or the middle without shifting
		/// the rest.
		/// </summary>
		public LinkedList<AlertMessage> alertMessages;
		public float alertYShift;
		[Inject]
		public Signals.ShowAlertMessageSignal ShowAlertMessageSignal { get; set; }
	}
}
