/*
 * Bridges the game and its hosting web page. Private methods, which their log lines describe as
 * callbacks, take string or int values from the page and turn them into a flag or dispatched
 * signals. RequestFacebookToken asks the page for a token and queues the caller until
 * ReceiveFacebookToken answers. HandleUnityLog forwards runtime errors both to WebProxy and to an
 * element on the page.
 */
using System;
using strange.extensions.mediation.impl;
using Twitch;
using UnityEngine;

namespace Twitch.Client.Shared.Service
{
    public partial class ExternalService : View
    {
        private void PlayerHiddenCallback(int hidden)
        {
            LoggingUtilities.ExternalLog("CallbackFromJava: PlayerHiddenCallback()");
            // Only the value 1 means hidden; any other value clears the flag.
            this.IsWebplayerHidden = (hidden == 1);
        }
        
        private void ClientPrefs_ProcessCookies(string cookies)
        {
            LoggingUtilities.ExternalLog("CallbackFromJava: ClientPrefs_ProcessCookies()");
            // Cookies are processed before the signal goes out, so listeners see the loaded
            // preferences.
            ClientPrefs.ProcessCookies(cookies);
            LoggingUtilities.ExternalLog("Cookies Processsed Dispatching Signal");
            this.ClientPrefsLoadedSignal.Dispatch();
        }
        
        private void ReceiveHostParams(string json)
        {
            LoggingUtilities.ExternalLog("CallbackFromJava: ReceiveHostParams()");
            // A null or empty payload is ignored and no signal is dispatched.
            if (!string.IsNullOrEmpty(json))
            {
                LoggingUtilities.ExternalLog("HostParamsLoadedSignal.Dispatch()");
                HostParams obj = JSONUtility.ToObject<HostParams>(json);
                this.HostParamsLoadedSignal.Dispatch(obj);
            }
        }
        
        public static void RequestFacebookToken(Action<string> action)
        {
            if (Application.isEditor)
            {
                // In the editor the callback runs at once with a fixed placeholder instead of
                // asking the page.
                string obj = "EDITOR_FACEBOOK_TOKEN_PLACEHOLDER";
                action(obj);
            }
            else
            {
                // Requests made before a reply arrives all queue on the static event and receive
                // the same token.
                ExternalService.FacebookTokenEvent = (Action<string>)Delegate.Combine(ExternalService.FacebookTokenEvent, action);
                Application.ExternalCall("GetFacebookToken", new object[0]);
            }
        }
        
        private void ReceiveFacebookToken(string token)
        {
            if (ExternalService.FacebookTokenEvent != null)
            {
                ExternalService.FacebookTokenEvent(token);
                // Cleared after invoking, so each queued callback runs once; a token that arrives
                // with nothing queued is dropped.
                ExternalService.FacebookTokenEvent = null;
            }
        }

        public static void HandleUnityLog(string logString, string stackTrace, LogType type)
        {
            switch (type)
            {
            case LogType.Assert:
            case LogType.Error:
            case LogType.Exception:
                // Only assert, error and exception logs are handled, and only in a running player
                // build.
                if (!Application.isEditor && Application.isPlaying)
                {
                    WebProxy.ReportClientLog(LogLevels.Error, logString, string.Empty, stackTrace);
                    // Backslashes are escaped first so the backslashes added for CR and LF are not
                    // doubled. A newline becomes the two characters \n inside the JavaScript
                    // string.
                    string encodedLog = StringUtilities.EncodeHtml(logString).Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
                    string encodedStackTrace = StringUtilities.EncodeHtml(stackTrace).Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
                    Application.ExternalEval("document.getElementById('errorOutput').innerHTML = \"" + encodedLog + "<br>\"");
                    // The first call replaces the element's content with the message; this one
                    // appends the stack trace.
                    Application.ExternalEval("document.getElementById('errorOutput').innerHTML += \"" + encodedStackTrace + "<br>\"");
                }
                break;
            }
        }
        
        private static event Action<string> FacebookTokenEvent;
    }
}
