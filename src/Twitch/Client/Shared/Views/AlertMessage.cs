/*
 * Plain data holder for message text, a Color and a float seconds count.
 */
using UnityEngine;

namespace Twitch.Client.Shared.Views
{
	public class AlertMessage
	{
		public string Message;

		public Color Color;

		public float SecondsLeft;
	}
}
