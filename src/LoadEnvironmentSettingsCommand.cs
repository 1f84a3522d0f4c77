/*
 * Fetches environment settings from the main REST service and puts them into the injection
 * container. The overlay shows progress first; the command stays retained until the response
 * callback runs. A transport error or a non-OK status, or an empty body, each show their own error
 * and cancel. Otherwise the JSON is parsed and replaces the container's EnvironmentSettings
 * binding, and the command releases.
 */
using System;
using System.Text;
using Twitch;
using UnityEngine;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using strange.extensions.command.impl;
using Twitch.DataContracts.Web;

public class LoadEnvironmentSettingsCommand : Command
{
	[Inject]
	public EnvironmentSettings EnvironmentSettings { get; set; }

	[Inject]
	public LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }

	public override void Execute()
	{
		// Retained because GetAsync answers in a callback after Execute returns.
		this.Retain();
		this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
		{
			LargeLabel = LocDataManager.GetString(LocStrings.CONNECTING),
			SmallLabel = LocDataManager.GetString(LocStrings.CLIENT_ENVIRONMENT_SETTINGS_LOAD),
			DebugLabel = "Loading Environment Settings"
		});
		string url = WebProxy.MainRESTUri + "GameData.svc/envSettings";
		Debug.Log("url " + url);
		WebProxy.GetAsync(url, delegate(WWW www)
		{
			// A transport error or any status other than 200 counts as failure; for example, a 404
			// with no transport error still cancels.
			if (!string.IsNullOrEmpty(www.error) || WWWUtilities.GetStatusCode(www) != System.Net.HttpStatusCode.OK)
			{
				Debug.LogError("Failed to load environment settings: " + WWWUtilities.GetWWWDetails(www));
				this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
				{
					LargeLabel = "ERROR",
					SmallLabel = "Failed to load environment settings",
					DebugLabel = "Failed to load environment settings"
				});
				this.Cancel();
			}
			else
			{
				// The body is read as UTF-8 before it is checked, so an empty byte array counts as
				// an empty result.
				string json = Encoding.UTF8.GetString(www.bytes);
				if (string.IsNullOrEmpty(json))
				{
					Debug.LogError("LoadEnvironmentSettings got an empty result");
					this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData
					{
						LargeLabel = "ERROR",
						SmallLabel = "Environment Settings are empty",
						DebugLabel = "Environment Settings are empty"
					});
					this.Cancel();
				}
				else
				{
					EnvironmentSettings value = JSONUtility.ToObject<EnvironmentSettings>(json);
					// The old binding is removed first so that the parsed settings can be bound as
					// a new value for later injections.
					this.injectionBinder.Unbind<EnvironmentSettings>();
					this.injectionBinder.Bind<EnvironmentSettings>().ToValue(value);
					Debug.Log("Contenthosturi: " + this.EnvironmentSettings.ContentHostURI);
					this.Release();
				}
			}
		});
	}
}
