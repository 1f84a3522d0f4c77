/*
 * Fills the injected host parameters from stored client preferences and Steam, then releases at
 * once, because no step waits. The locale comes from the first non-null of the stored quick-start
 * locale, Steam's language code and "en". The token, account and browser fields get fixed or
 * stored values, and the country is always "us". The REST URI is filled only when not already set.
 */
using System;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using UnityEngine;
using strange.extensions.command.impl;

public class LoadHostParamsCommand : Command
{
	private bool usingSignal;

	[Inject]
	public HostParams HostParams { get; set; }

	[Inject]
	public HostParamsLoadedSignal HostParamsLoadedSignal { get; set; }

	[Inject]
	public LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }

	public override void Execute()
	{
		this.Retain();
		this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
		{
			LargeLabel = string.Empty,
			SmallLabel = string.Empty,
			DebugLabel = "Loading Host Params"
		});
		// With no stored locale and a null Steam language code, the locale falls through to "en".
		// An empty stored string is not null, so it would be chosen.
		this.HostParams.Locale = (ClientPrefs.GetString("QuickStart.Locale", null, true) ?? SteamManager.CurrentLanguageCode ?? "en");
		this.HostParams.Token = ClientPrefs.GetString("QuickStart.Token", string.Empty, true);
		this.HostParams.KontagentAccountId = string.Empty;
		this.HostParams.Country = "us";
		this.HostParams.Browser = string.Empty;
		// Logs every candidate, with "<null>" for missing ones, so the chosen locale can be
		// traced.
		Debug.LogFormat("Locale '{0}' chosen from ({1},{2},{3})", new object[]
		{
			this.HostParams.Locale,
			ClientPrefs.GetString("QuickStart.Locale", null, true) ?? "<null>",
			SteamManager.CurrentLanguageCode ?? "<null>",
			"en"
		});
		if (string.IsNullOrEmpty(this.HostParams.InitialRESTUri))
		{
			string text = ClientPrefs.GetString("QuickStart.HostURI", string.Empty);
			if (!text.Contains("://"))
			{
				text = "http://" + text;
			}
			this.HostParams.InitialRESTUri = text;
		}
		this.Release();
	}
}
