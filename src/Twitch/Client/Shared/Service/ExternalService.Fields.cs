using System;
using strange.extensions.mediation.impl;
using Twitch;
using UnityEngine;

namespace Twitch.Client.Shared.Service
{
	public partial class ExternalService
	{
		/// <summary>
		/// Plain fields, not injected like the mediators' signals; they must be assigned before
		/// use.
		/// </summary>
		public ClientPrefsLoadedSignal ClientPrefsLoadedSignal;
		public HostParamsLoadedSignal HostParamsLoadedSignal;
		public bool IsWebplayerHidden;
	}
}
