/*
 * Eight string fields, flags included, with no logic; RootContext binds one shared cross-context
 * instance.
 */
using UnityEngine;

public class HostParams
{
    public string Token;
    public string InitialRESTUri;
    public string KontagentAccountId;
    public string IsFirstTimeUser;
    public string Browser;
    public string IsOnFacebook;
    public string Locale;
    public string Country;
}
