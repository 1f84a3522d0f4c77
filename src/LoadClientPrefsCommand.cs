/*
 * Loads client preferences, choosing the source by platform: the web player asks the page for its
 * cookies and waits for a loaded signal, a standalone build reads its config file at once, and the
 * editor loads nothing. Each path ends in OnClientPrefsLoaded, which releases the retained
 * command.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;

public class LoadClientPrefsCommand : Command
{
	/// <summary>
	/// Set only on the web player path, so that only that path removes the signal listener.
	/// </summary>
	private bool usingSignal;

	[Inject]
	public ClientPrefsLoadedSignal ClientPrefsLoadedSignal { get; set; }

	public override void Execute()
	{
		this.Retain();
		if (Application.isWebPlayer)
		{
			this.ClientPrefsLoadedSignal.AddListener(new Action(this.OnClientPrefsLoaded));
			this.usingSignal = true;
			LoggingUtilities.ExternalLog("ExternalCall: CookieManager_LoadCookies()");
			Application.ExternalCall("CookieManager_LoadCookies", new object[0]);
		}
		else if (!Application.isEditor)
		{
			ClientPrefs.LoadFromConfigFile();
			this.OnClientPrefsLoaded();
		}
		else
		{
			this.OnClientPrefsLoaded();
		}
	}

	private void OnClientPrefsLoaded()
	{
		Debug.Log("OnClientPrefsLoaded()!");
		if (this.usingSignal)
		{
			// Unhooks so a later dispatch of the signal cannot release this command again.
			this.ClientPrefsLoadedSignal.RemoveListener(new Action(this.OnClientPrefsLoaded));
		}
		this.Release();
	}
}
