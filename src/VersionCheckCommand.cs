/*
 * Compares the client's build version with the server's as a retained startup step. It shows a
 * version-check overlay, hides any BetaScreenOverlay, requests version/ under the main REST URI,
 * and decides from the reply whether startup continues. Request failures, non-OK statuses and
 * empty bodies cancel with an error overlay. A trailing 'd' on either version marks dev and leads
 * to release. A mismatch between non-dev versions shows the beta popup and cancels, and a match
 * releases, re-showing the beta banner for a beta client. Formatted versions go to DevOverlay's
 * static strings for display.
 */
using System;
using System.Text;
using Twitch;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using UnityEngine;

public class VersionCheckCommand : strange.extensions.command.impl.Command
{
    [Inject]
    public LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }

    public override void Execute()
    {
        // Retain holds the command open until the web callback ends it with Release or Cancel.
        Retain();

        LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData()
        {
            LargeLabel = LocDataManager.GetString(LocStrings.LOADINGOVERLAY_LARGE_INITIALIZING),
            SmallLabel = LocDataManager.GetString(LocStrings.LOADINGOVERLAY_SMALL_VERSIONCHECK)
        });

        // The overlay is found before the request so the callback can show it again; it stays
        // hidden if no branch re-enables it.
        var betaCanvas = UnityEngine.Object.FindObjectOfType<BetaScreenOverlay>();

        Debug.Log("Checking server version");

        if (betaCanvas != null)
        {
            betaCanvas.gameObject.SetActive(false);
        }

        var url = WebProxy.MainRESTUri + "version/";

        WebProxy.GetAsync(url, (www) =>
        {
            // Three failure checks run in order, and each one cancels and returns: transport
            // error, non-200 status, then empty body.
            if (www.error != null)
            {
                Debug.LogError("Failed to check version: " + www.error);
                LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData()
                {
                    LargeLabel = LocDataManager.GetString(LocStrings.CONNECTFAILURE_TEXT_6),
                    SmallLabel = LocDataManager.FormatString(LocStrings.CONNECTFAILURE_TEXT_2, "VCC")
                });

                if (StartupErrorOverlay.instance != null)
                {
                    StartupErrorOverlay.instance.ShowError(LocDataManager.FormatString(LocStrings.CONNECTFAILURE_TEXT_2, "VCC"), "ERROR");
                }
                Cancel();
                return;
            }

            var statusCode = www.GetStatusCode();
            if (statusCode != System.Net.HttpStatusCode.OK)
            {
                Debug.LogError("Failed to check version (wrong return code): " + WWWUtilities.GetWWWDetails(www));
                LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData()
                {
                    LargeLabel = LocDataManager.GetString(LocStrings.CONNECTFAILURE_TEXT_6),
                    SmallLabel = LocDataManager.FormatString(LocStrings.CONNECTFAILURE_TEXT_3, www.error)
                });

                if (StartupErrorOverlay.instance != null)
                {
                    StartupErrorOverlay.instance.ShowError(LocDataManager.FormatString(LocStrings.CONNECTFAILURE_TEXT_3, www.error), "ERROR");
                }
                Cancel();
                return;
            }

            var serverVersionString = System.Text.Encoding.UTF8.GetString(www.bytes);
            if (string.IsNullOrEmpty(serverVersionString))
            {
                Debug.LogError("Version check returned null string");
                LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData()
                {
                    LargeLabel = LocDataManager.GetString(LocStrings.CONNECTFAILURE_TEXT_6),
                    SmallLabel = LocDataManager.FormatString(LocStrings.CONNECTFAILURE_TEXT_2, "ERT")
                });

                if (StartupErrorOverlay.instance != null)
                {
                    StartupErrorOverlay.instance.ShowError(LocDataManager.FormatString(LocStrings.CONNECTFAILURE_TEXT_2, "ERT"), "ERROR");
                }
                Cancel();
                return;
            }

            var changesetVersionAsset = Resources.Load<TextAsset>("ChangesetVersion");
            // A ChangesetVersion text resource takes priority; the game settings display version
            // is used only when that resource is absent.
            var localVersionString = (changesetVersionAsset != null) ? changesetVersionAsset.text : GlobalGameData.Data.GameSettings.WebplayerVersionDisplay;

            // Suffix tests are case-sensitive, while versionMatch below ignores case, so "1.2B"
            // matches "1.2b" yet counts as a release.
            var localIsBeta = localVersionString.EndsWith("b");
            var localIsDev = localVersionString.EndsWith("d");

            var serverIsBeta = serverVersionString.EndsWith("b");
            var serverIsDev = serverVersionString.EndsWith("d");

            var versionMatch = localVersionString.Equals(serverVersionString, StringComparison.OrdinalIgnoreCase);

            // Trim strips 'd' and 'b' from both ends, so "1.4.2b" becomes "<b>1.4.2 BETA</b>"; dev
            // is checked before beta when choosing the label.
            var localDisplayString = string.Format("<b>{0} {1}</b>", localVersionString.Trim(new char[] { 'd', 'b' }), localIsDev ? "DEV" : localIsBeta ? "BETA" : "RELEASE");
            var serverDisplayString = string.Format("<b>{0} {1}</b>", serverVersionString.Trim(new char[] { 'd', 'b' }), serverIsDev ? "DEV" : serverIsBeta ? "BETA" : "RELEASE");

            var devOverlay = UnityEngine.Object.FindObjectOfType<DevOverlay>();
            // The static display strings are set only when a DevOverlay exists in the scene.
            if (devOverlay != null)
            {
                DevOverlay.localVersionString = localDisplayString;
                DevOverlay.serverVersionString = serverDisplayString;
            }

            Debug.LogFormat("Client running version '{0}', server running version '{1}'", localDisplayString, serverDisplayString);

            // Dev on either side skips the version comparison entirely, so a dev client releases
            // even against a different server version.
            if (localIsDev || serverIsDev){
                Debug.Log ("Running dev client and/or dev server"); 
                if (devOverlay != null)
                {
                    devOverlay.EnableDevDisclaimer ();
                }
                Release ();
            } else {
                // Outside the editor and debug builds, the dev overlay is removed for non-dev
                // versions, whether or not they match.
                if (devOverlay != null && !Debug.isDebugBuild && !Application.isEditor)
                {
                    devOverlay.DestroyForLackOfUse();
                }
                // A mismatch ends startup here: the beta screen's popup is shown and the command
                // cancels.
                if (!versionMatch)
                {
                    Debug.LogErrorFormat("Version mismatch and not running dev environment; update required");
                    if (betaCanvas != null)
                    {
                        betaCanvas.gameObject.SetActive(true);
                        betaCanvas.ShowPopup();
                    }

                    // The overlay's own reference, since a Retry finds it already inactive.
                    LoadingOverlay.Instance.gameObject.SetActive(false);
                    LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData()
                    {
                        LargeLabel = LocDataManager.GetString(LocStrings.CONNECTFAILURE_TEXT_6),
                        SmallLabel = LocDataManager.GetString(LocStrings.CONNECTFAILURE_TEXT_5)
                    });

                    if (StartupErrorOverlay.instance != null)
                    {
                        StartupErrorOverlay.instance.ShowError(LocDataManager.GetString(LocStrings.CONNECTFAILURE_TEXT_5), "ERROR");
                    }
                    Cancel();
                } else {
                    // For a matching beta version, the beta screen returns as a banner showing the
                    // full version text, 'b' included, with its popup hidden.
                    if(localIsBeta){
                        Debug.Log ("Client running expected beta version");
                        if (betaCanvas != null)
                        {
                            betaCanvas.gameObject.SetActive (true);
                            betaCanvas.SetText (localVersionString);
                            betaCanvas.HidePopup ();
                        }
                        Release ();
                    } else {
                        Debug.Log ("Client running expected production version");
                        // A matching release version continues startup with the beta screen left
                        // hidden.
                        Release ();
                    }
                }
            }
        });
    }
}
