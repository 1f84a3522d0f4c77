#pragma warning disable 162
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Net;
using System;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Collections;
using Twitch.DataContracts;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.Client.Shared.Signals;

/// <summary>
/// Provides proxy to a specified URI.
/// </summary>
[AddComponentMenu("Valvafen/Globals/Web Proxy")]
public class WebProxy
{
	public static StartCoroutineSignal StartCoroutineSignal;
	public static List<RegionIDs> SupportedRegions = new List<RegionIDs>();

	public static string Country;
	public static string Browser;

	private static string InitialHostURI;
	private static string ServiceHostURI;
	public static string ContentHostURI;

	/// <summary>
	/// Gets the REST URL.
	/// </summary>
	/// <value>
	/// The REST URL.
	/// </value>
	public static string InitialUri
	{
		get { return InitialHostURI; }
	}

	/// <summary>
	/// Gets the service host URI.
	/// </summary>
	/// <value>
	/// The service host URI.
	/// </value>
	public static string MainRESTUri
	{
		get { return ServiceHostURI; }
	}

	/// <summary>
	/// Sets the initial REST URI.
	/// </summary>
	/// <param name='uri'>
	/// initialHostURL.
	/// </param>
	public static void SetInitialUri(string uri)
	{
		// Normalised to end with a slash, so ".../api" becomes ".../api/" while ".../api/" is kept
		// unchanged.
		InitialHostURI = uri.EndsWith("/") ? uri : uri + "/";
		Debug.LogFormat("Set initial REST to {0}", InitialHostURI);
	}

	/// <summary>
	/// Sets the new REST URL for all web requests.
	/// </summary>
	public static void SetMainRESTUri(string uri)
	{
		// The trailing slash matters because ReportClientLog appends
		// "SystemLog.svc/reportclientlog" directly to this value.
		ServiceHostURI = uri.EndsWith("/") ? uri : uri + "/";
		Debug.LogFormat("Set MAIN REST to {0}", ServiceHostURI);
	}

	public static void SetContentHostURI(string uri)
	{
		ContentHostURI = uri;
		if (!ContentHostURI.EndsWith("/"))
		{
			ContentHostURI += "/";
		}
	}

	public static string GetIP(string url)
	{
		Uri uri = new Uri(url);
		string destination = uri.Host;
		// Only the first address returned by DNS is used; a URL that Uri rejects or a host that
		// cannot be resolved makes this throw.
		string ip = Dns.GetHostAddresses(destination)[0].ToString();
		return ip;
	}

	public static void ReportClientLog(LogLevels logLevel, string logMessage, string notes, string stackTrace)
	{
		if (CredentialsManager.Account == null || !CredentialsManager.Account.IsAdmin)
		{
			// Encodes the UTC date as year*1000 + day of year; day of year never exceeds 366, so
			// every calendar day maps to a distinct number.
			int today = DateTime.UtcNow.DayOfYear + DateTime.UtcNow.Year * 1000;
			// Defaulting to today makes a first-ever log count as the same day, with the stored
			// count then defaulting to 0.
			int lastLogDay = ClientPrefs.GetInt("SystemLogging.LastLogDay", today);
			int numLogsToday = 0;
			// On a new day numLogsToday stays 0, so the cap and the duplicate scan are skipped and
			// the counter restarts at 1 below.
			if (today == lastLogDay)
			{
				numLogsToday = ClientPrefs.GetInt("SystemLogging.NumLogsToday", 0);
				int maxLogsPerDay = 100;
				if (GlobalGameData.Data != null)
				{
					// Without loaded game data the cap falls back to 100 logs per day.
					maxLogsPerDay = GlobalGameData.Data.GameSettings.ClientLogsPerDay;
				}

				if (numLogsToday >= maxLogsPerDay)
				{
					return;
				}
			}

			if (GlobalGameData.Data != null)
			{
				foreach (string ignoredText in GlobalGameData.Data.GameSettings.ClientLogsIgnoreList)
				{
					if (logMessage.Contains(ignoredText))
					{
						return;
					}
				}
			}

			// The sanitised text, with characters such as slashes, angle brackets and ampersands
			// turned into underscores, is both the duplicate key and the stored value.
			string logFilter = logMessage.Replace('<', '_').Replace('>', '_').Replace('/', '_').Replace('\\', '_').Replace('?', '_').Replace('@', '_').Replace('#', '_').Replace('$', '_').Replace('&', '_');
			// Compares against today's entries saved under keys 1..numLogsToday, dropping a
			// message already sent today.
			for (int i = 1; i <= numLogsToday; i++)
			{
				string previousFilter = ClientPrefs.GetString("SystemLogging.LogFilter." + i, string.Empty);
				if (logFilter == previousFilter)
				{
					return;
				}
			}

			numLogsToday++;
			ClientPrefs.SetInt("SystemLogging.LastLogDay", today);
			ClientPrefs.SetInt("SystemLogging.NumLogsToday", numLogsToday);
			// Stores this log under the new count, so the next call's scan includes it.
			ClientPrefs.SetString("SystemLogging.LogFilter." + numLogsToday, logFilter);
		}

		// Admin accounts bypass the whole throttle above and reach this point directly.
		ClientLog clientLog = new ClientLog()
		{
			Level = logLevel,
			Message = logMessage,
			Notes = string.IsNullOrEmpty(notes) ? string.Empty : notes,
			StackTrace = string.IsNullOrEmpty(stackTrace) ? string.Empty : stackTrace,
			UserName = CredentialsManager.Account == null ? "N/A" : CredentialsManager.Account.AccountName
		};

		string url = ServiceHostURI + "SystemLog.svc/reportclientlog";
		string data = clientLog.ToJsonString();

		// No callback is passed, so the outcome only shows in the log line written by
		// WaitForWwwResponse.
		PostAsync(url, data, null);
	}

	public static void GetAsync(string url, Action<WWW> callback)
	{
		WWW www = new WWW(url);
		StartCoroutineSignal.Dispatch(WaitForWwwResponse(www, callback));
	}

	public static void GetAsync<T>(string url, Action<T> successCallback, Action<WWW> failureCallback)
	{
		GetAsync(url, www =>
		{
			if (www.error != null)
			{
				Debug.LogError("GetAsync<" + typeof(T).Name + "> failed: " + WWWUtilities.GetWWWDetails(www));
				if (failureCallback != null)
				{
					failureCallback(www);
				}
				return;
			}

			string text = Encoding.UTF8.GetString(www.bytes);
			
			T data = JSONUtility.ToObject<T>(text);
			if (successCallback != null)
			{
				successCallback(data);
			}
		});
	}

	public static void PostAsync(string url, string data, Action<WWW> callback)
	{
		var headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");
		// Supplying a body makes WWW send a POST, carrying the JSON content type set above.
		WWW www = new WWW(url, Encoding.UTF8.GetBytes(data), headers);
		StartCoroutineSignal.Dispatch(WaitForWwwResponse(www, callback));
	}

	static IEnumerator WaitForWwwResponse(WWW www, Action<WWW> callback)
	{
		// Polls once per frame until the request finishes; the callback then receives the WWW
		// whether it succeeded or failed.
		while (!www.isDone)
		{
			yield return new WaitForEndOfFrame();
		}

		Debug.LogFormat("/GET {0} = {1}", www.url, WWWUtilities.GetStatusCode(www));
		
		if (callback != null)
		{
			callback(www);
		}
	}

	private static int logsUntilCap = 0;
	private static DateTime lastLogTime = DateTime.MinValue;
}
