/*
 * Holds the signed-in account and its token in static fields, and fills them either with fixed
 * local values or from one of three REST logins. Each login builds a URL on WebProxy.MainRESTUri
 * and sends the request asynchronously. The response callback then checks, in order, for a
 * transport error, a non-200 status, an empty body, JSON that fails to parse and a null result.
 * The first failing check calls the failure callback once and stops. Only when every check passes
 * is Token updated and the success callback called, so callers must wait for that callback before
 * reading Token or Account.
 */
using System;
using System.Net;
using System.Text;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.DataContractObjects;

public static class CredentialsManager
{
    /// <summary>
    /// Session token, copied from Account.Token after a successful login or set to a fixed string
    /// by InitializeFakeAccountData.
    /// </summary>
    public static string Token;
    /// <summary>
    /// Set to false by InitializeFakeAccountData; the login methods here leave it unchanged.
    /// </summary>
    public static bool ClientOwnsLogin;

    /// <summary>
    /// Last account parsed from a login response. A response that parses to null overwrites it with
    /// null before the failure callback runs, while a parse exception leaves the earlier value in
    /// place.
    /// </summary>
    public static TwitchAccount Account;

    /// <summary>
    /// Fills Account, Token and ProfileManager.Profile with fixed local values without contacting
    /// the server; the profile is a default one built from the account's id and name.
    /// </summary>
    public static void InitializeFakeAccountData()
    {
        ClientOwnsLogin = false;

        Token = "editordev";
        Account = new TwitchAccount();
        Account.IsAdmin = true;
        Account.AccountName = "EditorDevAccount";
        Account.Id = new Guid("ccfec6f3-5a23-4773-aaf7-13ccb335c018");
        Account.LoginMethod = LoginMethod.Twitch;
        ProfileManager.Profile = Twitch.DataContracts.Profile.PlayerProfile.CreateDefaultProfile(Account.Id, Account.AccountName, 0);
        // Assigned again after the factory call, so the profile's AccountId matches Account.Id
        // whatever the factory set.
        ProfileManager.Profile.AccountId = Account.Id;
    }

    /// <summary>
    /// Exchanges a Steam token for an account. Unlike the other logins, failures reach the caller
    /// as plain strings: 403 becomes "Invalid account" and any other non-200 status becomes "Code:"
    /// plus the enum name, e.g. a 500 gives "Code:InternalServerError".
    /// </summary>
    public static void DoSteamLogin(string steamToken, Action onSuccessCallback, Action<string> onFailureCallback)
    {
        string url = WebProxy.MainRESTUri + "auth/st/" + steamToken;
        // The log line prints only the base of the URL and leaves out the token itself.
        UnityEngine.Debug.Log("DoSteamLogin->url: " + WebProxy.MainRESTUri + "auth/st/");

        WebProxy.GetAsync(url, (www) =>
        {
            if (www.error != null)
            {
                UnityEngine.Debug.LogError("Failed to do steam login: " + www.error);
                onFailureCallback(www.error);
                return;
            }

            HttpStatusCode statusCode = www.GetStatusCode();
            if (statusCode != HttpStatusCode.OK)
            {
                UnityEngine.Debug.LogError("Failed to do steam login: " + www.GetWWWDetails());
                if (statusCode == HttpStatusCode.Forbidden)
                {
                    onFailureCallback("Invalid account");
                }
                else
                {
                    onFailureCallback("Code:" + statusCode.ToString());
                }
                return;
            }

            // Despite the variable name, the UTF-8 body holds the account JSON; the session token
            // is read from Account.Token further down.
            string token = Encoding.UTF8.GetString(www.bytes);

            if (string.IsNullOrEmpty(token))
            {
                onFailureCallback("Invalid authentication");
                return;
            }

            try
            {
                Account = token.ToObject<TwitchAccount>();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e);
                onFailureCallback("Invalid login data");
                return;
            }

            if (Account == null)
            {
                UnityEngine.Debug.LogError("Failed to parse twitch account from response JSON: " + token);
                onFailureCallback("Invalid account data");
                return;
            }

            Token = Account.Token;

            onSuccessCallback();
        });
    }

    /// <summary>
    /// Validates an existing token by requesting Account.svc/{token}; on success, Account and Token
    /// are replaced with what the server returns. An empty body reports TokenInvalid, and every
    /// other failure reports TokenLoginFailed.
    /// </summary>
    public static void DoTokenLogin(string token, Action onSuccessCallback, Action<LocStrings> onFailureCallback)
    {
        string url = WebProxy.MainRESTUri + "Account.svc/" + token;

        WebProxy.GetAsync(url, (www) =>
        {
            if (www.error != null)
            {
                UnityEngine.Debug.LogError("Failed to authenticate token: " + www.error);

                onFailureCallback(LocStrings.TokenLoginFailed);
                return;
            }

            HttpStatusCode statusCode = www.GetStatusCode();
            if (statusCode != HttpStatusCode.OK)
            {
                UnityEngine.Debug.LogError("Failed to authenticate token: " + www.GetWWWDetails());
                onFailureCallback(LocStrings.TokenLoginFailed);
                return;
            }

            string response = Encoding.UTF8.GetString(www.bytes);

            if (string.IsNullOrEmpty(response))
            {
                onFailureCallback(LocStrings.TokenInvalid);
                return;
            }

            try
            {
                Account = response.ToObject<TwitchAccount>();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e);
                onFailureCallback(LocStrings.TokenLoginFailed);
                return;
            }

            if (Account == null)
            {
                UnityEngine.Debug.LogError("Failed to parse twitch account from response JSON: " + response);
                onFailureCallback(LocStrings.TokenLoginFailed);
                return;
            }

            Token = Account.Token;

            onSuccessCallback();
        });
    }

    /// <summary>
    /// Signs in with an email and password. PasswordUtilities.ToMd5SaltedHash transforms the
    /// password before it goes into the JSON body, so the raw password is not sent. Every failure
    /// reports AccountLoginFailed.
    /// </summary>
    public static void DoValvafenLogin(string email, string rawPassword, Action onSuccessCallback, Action<LocStrings> onFailureCallback)
    {
        string encryptedPassword = PasswordUtilities.ToMd5SaltedHash(rawPassword);
        ValvafenLoginCredentials loginCredentials = new ValvafenLoginCredentials { Email = email, Password = encryptedPassword };
        string loginCredentialsJson = loginCredentials.ToJSON();

        string url = WebProxy.MainRESTUri + "Account.svc/login/valvafen";

        // POSTs the credentials JSON as the body; the response goes through the same checks as the
        // GET logins.
        WebProxy.PostAsync(url, loginCredentialsJson, (www) =>
        {
            if (www.error != null)
            {
                UnityEngine.Debug.LogError("Failed to do twitch account login: " + www.error);
                onFailureCallback(LocStrings.AccountLoginFailed);
                return;
            }

            HttpStatusCode statusCode = www.GetStatusCode();
            if (statusCode != HttpStatusCode.OK)
            {
                UnityEngine.Debug.LogError("Failed to do twitch account login: " + www.GetWWWDetails());
                onFailureCallback(LocStrings.AccountLoginFailed);
                return;
            }

            string response = Encoding.UTF8.GetString(www.bytes);

            if (string.IsNullOrEmpty(response))
            {
                onFailureCallback(LocStrings.AccountLoginFailed);
                return;
            }

            try
            {
                Account = response.ToObject<TwitchAccount>();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e);
                onFailureCallback(LocStrings.AccountLoginFailed);
                return;
            }

            if (Account == null)
            {
                UnityEngine.Debug.LogError("Failed to parse twitch account from response JSON: " + response);
                onFailureCallback(LocStrings.AccountLoginFailed);
                return;
            }

            Token = Account.Token;

            onSuccessCallback();
        });
    }
}
