/*
 * Fetches the main REST endpoint during startup by requesting a fixed path under
 * WebProxy.InitialUri. On success it passes the returned body text to WebProxy.SetMainRESTUri. The
 * command is retained while the request runs. A transport error, a non-OK status or an empty body
 * each dispatch a failure overlay, show the startup error overlay if present, and cancel. Only the
 * success path releases, which lets the next step proceed.
 */
using System.Text;
using Twitch;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using UnityEngine;

public class SetRegionEndpointCommand : strange.extensions.command.impl.Command
{
    [Inject]
    public LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }

    public override void Execute()
    {
        Retain();

        Debug.Log("Checking region endpoint");

        LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData()
        {
            LargeLabel = LocDataManager.GetString(LocStrings.LOADINGOVERLAY_LARGE_INITIALIZING),
            SmallLabel = LocDataManager.GetString(LocStrings.LOADINGOVERLAY_SMALL_REGIONCHECK)
        });

        // Plain concatenation adds no separator, so the base URI and the suffix are joined exactly
        // as they stand.
        var url = WebProxy.InitialUri + "abc";

        WebProxy.GetAsync(url, (www) =>
        {
            // The transport error is checked first; the short code passed to the message tells it
            // apart from the later empty-body case.
            if (www.error != null)
            {
                Debug.LogError("Failed to check region endpoint: " + www.error);
                LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData()
                {
                    LargeLabel = LocDataManager.GetString(LocStrings.CONNECTFAILURE_TEXT_6),
                    SmallLabel = LocDataManager.FormatString(LocStrings.SERVERRESPONSEFAILURE_TEXT_1, "WWW")
                });

                if (StartupErrorOverlay.instance != null)
                {
                    StartupErrorOverlay.instance.ShowError(LocDataManager.FormatString(LocStrings.SERVERRESPONSEFAILURE_TEXT_1, "WWW"), "ERROR");
                }
                Cancel();
                return;
            }

            // Any status other than 200 OK counts as failure, including other 2xx codes.
            var statusCode = www.GetStatusCode();
            if (statusCode != System.Net.HttpStatusCode.OK)
            {
                Debug.LogError("Failed to check region endpoint (wrong return code): " + WWWUtilities.GetWWWDetails(www));
                LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData()
                {
                    LargeLabel = LocDataManager.GetString(LocStrings.CONNECTFAILURE_TEXT_6),
                    SmallLabel = LocDataManager.FormatString(LocStrings.SERVERRESPONSEFAILURE_TEXT_1, www.error)
                });

                if (StartupErrorOverlay.instance != null)
                {
                    StartupErrorOverlay.instance.ShowError(LocDataManager.FormatString(LocStrings.SERVERRESPONSEFAILURE_TEXT_1, www.error), "ERROR");
                }
                Cancel();
                return;
            }

            // The whole body, decoded as UTF-8, becomes the endpoint string with no trimming or
            // validation beyond the empty check.
            var ws = System.Text.Encoding.UTF8.GetString(www.bytes);
            if (string.IsNullOrEmpty(ws))
            {
                Debug.LogError("Region endpoint check returned null string");
                LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData()
                {
                    LargeLabel = LocDataManager.GetString(LocStrings.CONNECTFAILURE_TEXT_6),
                    SmallLabel = LocDataManager.FormatString(LocStrings.SERVERRESPONSEFAILURE_TEXT_1, "ERT")
                });

                if (StartupErrorOverlay.instance != null)
                {
                    StartupErrorOverlay.instance.ShowError(LocDataManager.FormatString(LocStrings.SERVERRESPONSEFAILURE_TEXT_1, "ERT"), "ERROR");
                }
                Cancel();
                return;
            }

            Debug.LogFormat("Got region endpoint {0}", ws);
            WebProxy.SetMainRESTUri(ws);

            // Release is the only success exit; every failure branch calls Cancel and returns
            // first.
            Release();
        });
    }
}
