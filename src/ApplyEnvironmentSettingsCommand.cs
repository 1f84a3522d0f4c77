/*
 * Applies environment settings: it points WebProxy at the content host, authorizes Unity's cache
 * outside the editor and logs the result, and then loads the initial localization data.
 */
using Twitch.DataContracts.Web;
using strange.extensions.command.impl;
using UnityEngine;

//Sets the environment settings
public class ApplyEnvironmentSettingsCommand : Command
{
    [Inject]
    public EnvironmentSettings EnvironmentSettings { get; set; }

    public override void Execute()
    {
        WebProxy.SetContentHostURI(EnvironmentSettings.ContentHostURI);

        Debug.LogWarning("setting content host");

		// In the editor, cache authorization is skipped and nothing is logged.
		if( !Application.isEditor )
		{
			bool CachingEnabled = false;
			CachingEnabled = Caching.Authorize(EnvironmentSettings.UnityCacheName,
											   EnvironmentSettings.UnityCacheDomain,
											   EnvironmentSettings.UnityCacheSize,
											   EnvironmentSettings.UnityCacheSignature);
			
			LoggingUtilities.ExternalLog("Unity Caching Enabled: " + CachingEnabled );
		}
		
		LocDataManager.SetupInitialData();
    }
}
