/*
 * Serializes event data to JSON and passes it, with the event name, to the BetaAnalytics
 * singleton's PrepairAnalyticsData.
 */
using System;
using Twitch;
using UnityEngine;
using strange.extensions.injector.api;

public class TrackingUtil 
{    
        [Obsolete("NO USE PLS")]
	public static void KTrackCustomEvent (string eventName, string folders, object data, bool jsonify = true)
	{        
                string json = JSONUtility.ToJSON(data);
                SingletonBehaviour<BetaAnalytics>.Instance.PrepairAnalyticsData(eventName, json, null);                        
	}
}
