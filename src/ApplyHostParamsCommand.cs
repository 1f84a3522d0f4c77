/*
 * Copies host parameters into client-wide static settings. These cover full-screen capability
 * derived from the browser string, the locale with test-mode detection, the login token, and the
 * web proxy's initial URI, country and browser.
 */
using strange.extensions.command.impl;

//Applys host params to the client
public class ApplyHostParamsCommand : Command
{
    [Inject]
    public HostParams HostParams { get; set; }

    public override void Execute()
    {
        //Setting Option manager flags
        bool isIE = HostParams.Browser.Contains("MSIE") && !HostParams.Browser.Contains("Opera");
        GameOptionsManager.WebPlayerIsFullScreenCapable = !isIE;
        LoggingUtilities.ExternalLog("IsIE: " + isIE + "   WebPlayerIsFullScreenCapable: " + GameOptionsManager.WebPlayerIsFullScreenCapable);

        //Fill in locale if empty
        if (string.IsNullOrEmpty(HostParams.Locale))
        {
            HostParams.Locale = "EN";
        }

        //Set locale
        LocDataManager.Locale = HostParams.Locale.ToLower();

        // A locale containing "test" turns on testing mode and has the marker removed, so "entest"
        // becomes "en". A bare "test" becomes empty and falls back to "en".
        if (LocDataManager.Locale.Contains("test"))
        {
            LocDataManager.Locale = LocDataManager.Locale.Replace("test", string.Empty);
            if (string.IsNullOrEmpty(LocDataManager.Locale))
            {
                LocDataManager.Locale = "en";
            }

            LocDataManager.TestingMode = true;
        }

        LocDataManager.SetupInitialData();

        // If a token is supplied, the host owns login. Otherwise the client owns it and the stored
        // token is cleared.
        if (!string.IsNullOrEmpty(HostParams.Token))
        {
            CredentialsManager.ClientOwnsLogin = false;
            CredentialsManager.Token = HostParams.Token;
        }
        else
        {
            CredentialsManager.ClientOwnsLogin = true;
            CredentialsManager.Token = string.Empty;
        }

        WebProxy.SetInitialUri(HostParams.InitialRESTUri);
        WebProxy.Country = HostParams.Country;
        WebProxy.Browser = HostParams.Browser;
    }
}
