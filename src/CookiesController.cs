/*
 * Cookie-backed preference store that ClientPrefs switches to once the page reports cookies as
 * enabled. Reads come from an in-memory name-to-string dictionary. Each set updates that
 * dictionary and calls the page's CookieManager_SetCookie with the name and the value as a string.
 * Bools are stored as "1" or "0".
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CookiesController handles reads from and writes to browser cookies.
/// </summary>
class CookiesController : EditorController
{
	private const string EXTERNAL_INTERFACE_NAME = "CookieManager_SetCookie";
    private Dictionary<string,string> cookies = new Dictionary<string, string>();

    public CookiesController()
    {
    }

    public void SetCookies(Dictionary<string, string> newCookies)
    {
        // Keeps the passed dictionary itself, not a copy, so the cookies ClientPrefs parsed become
        // this store.
        cookies = newCookies;
    }

    override public void SetBool(string name, bool setValue)
    {
        int intValue = setValue ? 1 : 0;

        cookies[name] = intValue.ToString();
        Application.ExternalCall(EXTERNAL_INTERFACE_NAME, new object[] {name, intValue.ToString() });
    }

    override public void SetInt(string name, int setValue)
    {
        cookies[name] = setValue.ToString();
        Application.ExternalCall(EXTERNAL_INTERFACE_NAME, new object[] {name, setValue.ToString() });
    }

    override public void SetString(string name, string setValue)
    {
        cookies[name] = setValue;
        Application.ExternalCall(EXTERNAL_INTERFACE_NAME, new object[] { name, setValue });
    }

    override public void SetFloat(string name, float setValue)
    {
        cookies[name] = setValue.ToString();
        Application.ExternalCall(EXTERNAL_INTERFACE_NAME, new object[] { name, setValue.ToString() });
    }

    override public bool GetBool(string name, bool defaultValue)
    {
        int val = defaultValue ? 1 : 0;

        if (cookies.ContainsKey(name))
        {
            string cookie = cookies[name];
            // If the cookie is not an integer, TryParse sets val to 0 and the result is false
            // rather than the default; any non-zero integer reads as true.
            int.TryParse(cookie, out val);
        }
        return val != 0;
    }

    override public int GetInt(string name, int defaultValue)
    {
        int val = defaultValue;
        if (cookies.ContainsKey(name))
        {
            string cookie = cookies[name];
            // An unparsable cookie yields 0 rather than defaultValue, because TryParse overwrites
            // val; GetFloat behaves the same way.
            int.TryParse(cookie, out val);
        }
        return val;
    }

    override public float GetFloat(string name, float defaultValue)
    {
        float val = defaultValue;
        if (cookies.ContainsKey(name))
        {
            string cookie = cookies[name];
            float.TryParse(cookie, out val);
        }
        return val;
    }

    override public string GetString(string name, string defaultValue)
    {
        string val = defaultValue;
        if (cookies.ContainsKey(name))
        {
            val = cookies[name];
        }
        return val;
    }

    override public bool HasKey(string name)
    {
        return cookies.ContainsKey(name);
    }

}
