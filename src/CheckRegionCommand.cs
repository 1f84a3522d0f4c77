/*
 * Decides which server region the client should use and saves it back to the
 * "QuickStart.PreferedRegion" pref. Execute reads the saved region, requests the server list from
 * the REST endpoint and checks the reply in order: transport error, non-OK status, unparseable
 * JSON, then an empty list. Each failure shows a warning on the loading overlay and on the startup
 * error overlay, then cancels. On success a coroutine keeps the saved region if a listed server
 * has it. Otherwise it pings each server and picks the fastest, falling back to NA_2, and the
 * command is released.
 */
using Twitch;
using UnityEngine;
using strange.extensions.command.impl;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Net;
using Twitch.Client.Shared.Signals;
using IxroNix;
using Twitch.Client.Shared.Service;
using EasyAntiCheat.Client;

public class CheckRegionCommand : Command
{
	#region Properties

	[Inject]
	public LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }
	
	#endregion

	#region Public Methods

	public override void Execute()
	{
		// Keeps the command open across the asynchronous request and coroutine; every path below
		// ends in either Release or Cancel.
		Retain();

		Debug.Log("Checking region settings");

		LoadingOverlaySetDataSignal.Dispatch(
			new LoadingOverlayData
			{
				LargeLabel = LocDataManager.GetString(Twitch.LocStrings.CONNECTING),
				SmallLabel = LocDataManager.GetString(Twitch.LocStrings.CHECKING_REGION_INFO),
			}
		);

		// A missing pref yields RegionIDs.None, which is what FindBestServerRegion is given on a
		// first run.
		RegionIDs preferedRegion = (RegionIDs)ClientPrefs.GetInt("QuickStart.PreferedRegion", (int)RegionIDs.None);

		Debug.LogFormat("Current prefered region: {0} ({1})", (int)preferedRegion, preferedRegion);

		WebProxy.GetAsync(
			WebProxy.MainRESTUri + "servers",
			www =>
			{
				// A transport-level error is reported straight away, before the status code or
				// body is examined.
				if (www.error != null)
				{
					Debug.LogError("Failed to check region: " + www.error);

					LoadingOverlaySetDataSignal.Dispatch(
						new LoadingOverlayData
						{
							LargeLabel = LocDataManager.GetString(Twitch.LocStrings.WARNING),
							SmallLabel = LocDataManager.FormatString(Twitch.LocStrings.ERROR_ID, www.error),
						}
					);
					if (StartupErrorOverlay.instance != null)
					{
						StartupErrorOverlay.instance.ShowError(LocDataManager.FormatString(Twitch.LocStrings.ERROR_ID, www.error), "ERROR");
					}
					Cancel();
					return;
				}

				// The body is decoded before the status check so that it can also be logged when
				// the status is wrong.
				string responseString = System.Text.Encoding.UTF8.GetString(www.bytes);
				HttpStatusCode status = WWWUtilities.GetStatusCode(www);
				if (status != HttpStatusCode.OK)
				{
					Debug.LogError("Unable to determine server region settings (wrong return code): " + WWWUtilities.GetWWWDetails(www) + ", " + responseString);

					string statusStr = string.Format("{0} {1}{2}", (int) status, status, string.IsNullOrEmpty(www.error) ? string.Empty: " " + www.error);
					LoadingOverlaySetDataSignal.Dispatch(
						new LoadingOverlayData
						{
							LargeLabel = LocDataManager.GetString(Twitch.LocStrings.WARNING),
							SmallLabel = LocDataManager.FormatString(Twitch.LocStrings.ERROR_ID, statusStr),
						}
					);
					if (StartupErrorOverlay.instance != null)
					{
						StartupErrorOverlay.instance.ShowError(LocDataManager.FormatString(Twitch.LocStrings.ERROR_ID, statusStr), "ERROR");
					}
					Cancel();
					return;
				}

				ExpectedJsonResponse serversObject = null;
				// Parse exceptions are swallowed on purpose; a throw leaves serversObject null,
				// and the check below reports it with code "PRS".
				try
				{
					serversObject = Twitch.JSONUtility.ToObject<ExpectedJsonResponse>(responseString);
				}
				catch (Exception)
				{
				}

				if (serversObject == null || serversObject.servers == null)
				{
					Debug.LogError("Unable to parse server region settings: " + responseString);
					LoadingOverlaySetDataSignal.Dispatch(
						new LoadingOverlayData
						{
							LargeLabel = LocDataManager.GetString(Twitch.LocStrings.WARNING),
							SmallLabel = LocDataManager.FormatString(Twitch.LocStrings.ERROR_ID, "PRS"),
						}
					);
					if (StartupErrorOverlay.instance != null)
					{
						StartupErrorOverlay.instance.ShowError(LocDataManager.FormatString(Twitch.LocStrings.ERROR_ID, "PRS"), "ERROR");
					}
					Cancel();
					return;
				}

				// An empty list parses fine but is reported separately with code "CRC".
				if (serversObject.servers.Count == 0)
				{
					Debug.LogError("Unable no servers online according to return data");
					LoadingOverlaySetDataSignal.Dispatch(
						new LoadingOverlayData
						{
							LargeLabel = LocDataManager.GetString(Twitch.LocStrings.WARNING),
							SmallLabel = LocDataManager.FormatString(Twitch.LocStrings.EXCEPTION_FOUND, "CRC"),
						}
					);
					if (StartupErrorOverlay.instance != null)
					{
						StartupErrorOverlay.instance.ShowError(LocDataManager.FormatString(Twitch.LocStrings.EXCEPTION_FOUND, "CRC"), "ERROR");
					}
					Cancel();
					return;
				}
				
				// Aggregate without a seed throws on an empty sequence, which the Count check
				// above rules out.
				Debug.LogFormat("Found servers: {0}", serversObject.servers.Select(s => s.HostName + " (" + s.ServerRegion + "/" + ((RegionIDs)s.ServerRegion) + ")").Aggregate((a, b) => a + ", " + b));

				UtilityTG.StartCoroutine(
					FindBestServerRegion(
						preferedRegion,
						serversObject,
						(serverRegion) =>
						{
							Debug.LogFormat("Best region: {0} ({1})", (int)serverRegion, serverRegion);
							// Once persisted, later runs take the early return in
							// FindBestServerRegion as long as a server in that region is still
							// listed.
							ClientPrefs.SetInt("QuickStart.PreferedRegion", (int)serverRegion);
							Release();
						}
					)
				);
			}
		);
	}

	/// <summary>
	/// Coroutine that reports the chosen region through onDone exactly once. A listed preferred
	/// region wins without any pinging; otherwise servers are pinged one after another and the
	/// lowest round trip decides.
	/// </summary>
	private IEnumerator FindBestServerRegion(RegionIDs preferedRegion, ExpectedJsonResponse serversObject, Action<RegionIDs> onDone)
	{
		// Find our prefered region, this will be used regardless of ping cost for now
		if (serversObject.servers.Count(s => s.RegionID == preferedRegion) > 0)
		{
			onDone(preferedRegion);
			yield break;
		}

		// Sentinel far above any real ping, so the first server that answers always becomes the
		// best so far.
		int lastPing = 100000;
		Server bestServer = null;

		// Ping check
		foreach (Server server in serversObject.servers)
		{
			float startTime = Time.realtimeSinceStartup;
			Ping p = new Ping(server.PublicIP);
			// Polls once per frame against the real-time clock, giving each server up to 2
			// seconds; with servers pinged in sequence, three silent servers cost about 6 seconds.
			while (!p.isDone && Time.realtimeSinceStartup < startTime + 2.0f)
			{
				yield return null;
			}

			// Servers that time out are skipped; if every one does, bestServer stays null.
			if (!p.isDone)
			{
				Debug.LogWarningFormat("Server {0}@{1} {2} timed out ping", server.HostName, server.PublicIP, server.RegionID);
				continue;
			}

			Debug.LogFormat("Server {0}@{1} {2} ping {3}ms", server.HostName, server.PublicIP, server.RegionID, p.time);
			// Strict less-than, so on equal pings the earlier server in list order is kept.
			if (p.time < lastPing)
			{
				bestServer = server;
				lastPing = p.time;
			}
		}

		// NA_2 is used only when no server answered within its time limit.
		onDone((bestServer != null) ? bestServer.RegionID : RegionIDs.NA_2);
	}

	#endregion

	#region Expected JSON Format
	/// <summary>
	/// Shape the /servers response is parsed into; a reply without a servers field leaves the list
	/// null, which Execute treats as a parse failure.
	/// </summary>
	public class ExpectedJsonResponse
	{
		public List<Server> servers;
	}


	public class Server 
	{
		public string HostName;
		public string PublicIP;
		public int ServerRegion;

		/// <summary>
		/// Plain cast of the raw integer, so an unknown region number becomes an unnamed RegionIDs
		/// value rather than an error.
		/// </summary>
		public RegionIDs RegionID { get { return (RegionIDs)ServerRegion; } }
	}
	#endregion
}
