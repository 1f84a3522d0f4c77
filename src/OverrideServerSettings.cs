/*
 * ScriptableObject asset holding REST API and home server URLs; OverridenSettings loads the
 * Resources asset named OverridenServerSettings on first access and caches it. When no such asset
 * exists the cached value stays null, so each later access tries the load again.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "OverridenServerSettings")]
public class OverrideServerSettings : ScriptableObject 
{
	private static OverrideServerSettings overridenSettings = null;
	public static OverrideServerSettings OverridenSettings
	{
		get
		{
			if (overridenSettings == null)
			{
				overridenSettings = Resources.Load <OverrideServerSettings> ("OverridenServerSettings");
			}
			return overridenSettings;
		}
	}

	public string RestAPIUrl;
	public string HomeServerUrl;
}
