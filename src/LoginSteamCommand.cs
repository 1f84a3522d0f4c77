/*
 * Runs the Steam login step of startup as a retained command. It shows an initializing overlay,
 * then fails at once if Steam did not initialize, and otherwise hands the Steam auth ticket to
 * CredentialsManager.DoSteamLogin once the ticket is available. A successful login creates a
 * SteamGlobalManager object and releases the command. A Steam startup failure or a login error
 * updates the loading overlay, shows the startup error overlay if one exists, and cancels.
 */
using IxroNix;
using Twitch;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using UnityEngine;

public class LoginSteamCommand : strange.extensions.command.impl.Command
{
    [Inject]
    public LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal { get; set; }

    public override void Execute()
    {
        // Retain keeps the command alive past Execute, so the asynchronous callbacks below can end
        // it with Release or Cancel.
        Retain();

        Debug.LogFormat("Logging in to Steam");

        this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData()
        {
            LargeLabel = LocDataManager.GetString(LocStrings.LOADINGOVERLAY_LARGE_INITIALIZING),
            SmallLabel = LocDataManager.GetString(LocStrings.CONNECTFAILURE_TEXT_4),
        });

        if (!SteamManager.Instance.SteamIsInitialized)
        {
            // StartupError is nullable; when it has no value, the message gets the fixed text
            // "unknown err" as its argument.
            var err = SteamManager.Instance.StartupError.HasValue ? SteamManager.Instance.StartupError.Value.ToString() : "unknown err";
            this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData()
            {
                LargeLabel = LocDataManager.GetString(LocStrings.CONNECTFAILURE_TEXT_6),
                SmallLabel = LocDataManager.FormatString(LocStrings.CONNECTFAILURE_TEXT_1, err),
            });

            if (StartupErrorOverlay.instance != null)
            {
                StartupErrorOverlay.instance.ShowError(LocDataManager.FormatString(LocStrings.CONNECTFAILURE_TEXT_1, err), "ERROR");
            }

            Cancel();
        }
        else
        {
            // The relay gets a check that the ticket hex is non-empty, and the continuation that
            // sends that ticket to log in.
            UtilityTG.AsyncRelay(
                () => !string.IsNullOrEmpty(SteamManager.Instance.AuthTicketHex),
                () =>
                {
                    this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData()
                    {
                        LargeLabel = LocDataManager.GetString(LocStrings.LOADINGOVERLAY_LARGE_INITIALIZING),
                        SmallLabel = LocDataManager.GetString(LocStrings.LOADINGOVERLAY_SMALL_LOGGINGIN),
                    });

                    CredentialsManager.DoSteamLogin(
                        SteamManager.Instance.AuthTicketHex,
                        () =>
                        {
                            // The manager object is created only after a successful login, before
                            // Release lets the next startup step run.
                            var go = new GameObject("_OCSteamGlobalManager");
                            go.AddComponent<SteamGlobalManager>();
                            Release();
                        },
                        (err) =>
                        {
                            this.LoadingOverlaySetDataSignal.Dispatch(new LoadingOverlayData()
                            {
                                LargeLabel = LocDataManager.GetString(LocStrings.CONNECTFAILURE_TEXT_6),
                                SmallLabel = LocDataManager.FormatString(LocStrings.CONNECTFAILURE_TEXT_1, err),
                            });

                            if (StartupErrorOverlay.instance != null)
                            {
                                StartupErrorOverlay.instance.ShowError(LocDataManager.FormatString(LocStrings.CONNECTFAILURE_TEXT_1, err), "ERROR");
                            }

                            Cancel();
                        });
                });
        }
    }
}
