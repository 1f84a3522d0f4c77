/*
 * Static preference store in front of a swappable backend, which starts as a PlayerPrefs-backed
 * EditorController. Init picks the source by platform. In a web player it asks the page to load
 * cookies and leaves the callback to ProcessCookies, which may switch the backend to a
 * CookiesController. In a standalone build it copies OC.config entries into the backend before
 * calling back, and in the editor it calls back at once. Every typed getter memoizes its first
 * answer in a per-type dictionary, and every setter writes both that dictionary and the backend,
 * so a read after a set never reaches the backend.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class ClientPrefs
{
    private static string path = "/";
    private static bool cookiesEnabled = false;
    private static bool cookiesLoaded = false;
    private const string cookiesEnabledCookieName = "cookiesEnabled";
    /// <summary>
    /// Marker value: cookie storage is used only when the cookiesEnabled cookie parses to exactly
    /// this float, as "1.2" does.
    /// </summary>
    private const float cookiesEnabledCookieValue = 1.2f;
    private static System.Action onInitializedCallback;
    /// <summary>
    /// Per-type read caches keyed by preference name; they are cleared when ProcessCookies swaps
    /// the backend and when DeleteAll runs.
    /// </summary>
    private static Dictionary<string, int> cachedInts = new Dictionary<string, int>();
    private static Dictionary<string, float> cachedFloats = new Dictionary<string, float>();
    private static Dictionary<string, string> cachedStrings = new Dictionary<string, string>();
    private static Dictionary<string, bool> cachedBools = new Dictionary<string, bool>();
    /// <summary>
    /// Current backend; only ProcessCookies replaces it.
    /// </summary>
    private static EditorController controller = new EditorController();

    public static void Init(System.Action onInitCallback)
    {
        // Stored before branching because in the web player the callback is invoked later from
        // ProcessCookies, not here.
        ClientPrefs.onInitializedCallback = onInitCallback;
        if (Application.isWebPlayer)
        {
            LoggingUtilities.ExternalLog("ExternalCall: CookieManager_LoadCookies()");
            Application.ExternalCall("CookieManager_LoadCookies");
        }
        else if (!Application.isEditor)
        {
            ClientPrefs.LoadFromConfigFile();
            ClientPrefs.onInitializedCallback.Invoke();
        }
        else
            ClientPrefs.onInitializedCallback.Invoke();
    }

    public static void LoadFromConfigFile()
    {
        // OC.config is looked up in the parent directory of the data folder.
        string directoryName = Path.GetDirectoryName(Application.dataPath);
        string empty = string.Empty;
        string path = Path.Combine(directoryName, "OC.config");
        string name1 = empty + "Config path: " + path;
        Debug.Log(name1);
        if (File.Exists(path))
        {
            foreach (string str in File.ReadAllLines(path))
            {
                string s = str.Trim();
                // Blank lines and lines starting with // or ; are treated as comments and skipped;
                // lines without '=' are ignored below.
                if (s.Length != 0 && !s.StartsWith("//") && !s.StartsWith(";"))
                {
                    // Splits at the first '=', so a value may itself contain '='; for example
                    // "SCP:Name = a=b" stores "a=b" under "Name".
                    int num = s.IndexOf('=');
                    if (num >= 0)
                    {
                        string name2 = s.Substring(0, num).Trim();
                        string setValue = s.Substring(num + 1).Trim();
                        empty = "[name:" + name2 + "][value:" + setValue + "]";
                        Debug.Log(empty);
                        // The four-character prefix picks the type and is stripped from the key,
                        // and other prefixes are ignored. Entries go straight to the controller,
                        // bypassing the caches.
                        if (name2.StartsWith("SCP:"))
                        {
                            string name3 = name2.Substring(4);
                            ClientPrefs.controller.SetString(name3, setValue);
                        }
                        else if (name2.StartsWith("ICP:"))
                        {
                            string name3 = name2.Substring(4);
                            int result;
                            // TryParse leaves 0 on failure, so an unparsable int is stored as 0
                            // rather than skipped; the bool and float branches behave the same way
                            // with false and 0.
                            int.TryParse(setValue, out result);
                            ClientPrefs.controller.SetInt(name3, result);
                        }
                        else if (name2.StartsWith("BCP:"))
                        {
                            string name3 = name2.Substring(4);
                            bool result;
                            bool.TryParse(setValue, out result);
                            ClientPrefs.controller.SetBool(name3, result);
                        }
                        else if (name2.StartsWith("FCP:"))
                        {
                            string name3 = name2.Substring(4);
                            float result;
                            float.TryParse(setValue, out result);
                            ClientPrefs.controller.SetFloat(name3, result);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parses a semicolon-separated name=value cookie string from the page and finishes
    /// initialization.
    /// </summary>
    public static void ProcessCookies(string cookie_string)
    {
        if (cookie_string == null)
        {
            LoggingUtilities.ExternalLog("Cookie: null");
            cookie_string = string.Empty;
        }
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        string[] strArray = cookie_string.Split(';');
        foreach (string str in strArray)
        {
            string[] separator = str.Split('=');
            // Keeps only pieces with exactly one '='. Names are trimmed but values are not, and a
            // repeated name keeps its last value.
            if (separator.Length == 2)
            {
                string key = separator[0].Trim();
                string val2 = separator[1];
                dictionary[key] = val2;
            }
        }
        // -1 stands for a missing or unparsable flag and never matches the marker, so the backend
        // is left unchanged.
        float result = -1f;
        if (dictionary.ContainsKey(ClientPrefs.cookiesEnabledCookieName))
            float.TryParse(dictionary[ClientPrefs.cookiesEnabledCookieName], out result);
        bool flag = result == ClientPrefs.cookiesEnabledCookieValue;
        if (flag)
        {
            // Caches are cleared before the swap so values read from the previous backend are not
            // served once the cookie store is in use.
            ClientPrefs.cachedBools.Clear();
            ClientPrefs.cachedFloats.Clear();
            ClientPrefs.cachedInts.Clear();
            ClientPrefs.cachedStrings.Clear();
            CookiesController cookiesController = new CookiesController();
            // The parsed dictionary itself becomes the cookie store.
            cookiesController.SetCookies(dictionary);
            ClientPrefs.controller = cookiesController;
        }
        // The callback is optional here, unlike in Init.
        if (ClientPrefs.onInitializedCallback == null)
            return;
        ClientPrefs.onInitializedCallback.Invoke();
    }

    /// <summary>
    /// Each setter updates the cache and the backend, so the next get returns this value without a
    /// backend read.
    /// </summary>
    public static void SetBool(string name, bool value)
    {
        ClientPrefs.cachedBools[name] = value;
        ClientPrefs.controller.SetBool(name, value);
    }

    public static void SetInt(string name, int value)
    {
        ClientPrefs.cachedInts[name] = value;
        ClientPrefs.controller.SetInt(name, value);
    }

    public static void SetFloat(string name, float value)
    {
        ClientPrefs.cachedFloats[name] = value;
        ClientPrefs.controller.SetFloat(name, value);
    }

    public static void SetString(string name, string value)
    {
        ClientPrefs.cachedStrings[name] = value;
        ClientPrefs.controller.SetString(name, value);
    }

    /// <summary>
    /// On a cache miss it asks the backend and caches the result, including a fallback to def.
    /// Later calls return that cached value even if they pass a different def. The other typed
    /// getters follow the same pattern.
    /// </summary>
    public static string GetString(string name, string def)
    {
        string str = def;
        if (!ClientPrefs.cachedStrings.TryGetValue(name, out str))
        {
            str = ClientPrefs.controller.GetString(name, def);
            ClientPrefs.cachedStrings.Add(name, str);
        }
        return str;
    }

    /// <summary>
    /// enforceAValue is not read: a null or empty string always yields def, so a stored "" with def
    /// "en" returns "en".
    /// </summary>
    public static string GetString(string name, string def, bool enforceAValue)
    {
        string str = ClientPrefs.GetString(name, def);
        return string.IsNullOrEmpty(str) || str.Length == 0 ? def : str;
    }

    public static float GetFloat(string name, float def)
    {
        float val1 = def;
        if (!ClientPrefs.cachedFloats.TryGetValue(name, out val1))
        {
            val1 = ClientPrefs.controller.GetFloat(name, def);
            ClientPrefs.cachedFloats.Add(name, val1);
        }
        return val1;
    }

    public static int GetInt(string name, int def)
    {
        int num = def;
        if (!ClientPrefs.cachedInts.TryGetValue(name, out num))
        {
            num = ClientPrefs.controller.GetInt(name, def);
            ClientPrefs.cachedInts.Add(name, num);
        }
        return num;
    }

    public static bool GetBool(string name, bool def)
    {
        bool val1 = def;
        if (!ClientPrefs.cachedBools.TryGetValue(name, out val1))
        {
            val1 = ClientPrefs.controller.GetBool(name, def);
            ClientPrefs.cachedBools.Add(name, val1);
        }
        return val1;
    }

    /// <summary>
    /// Checks the caches before the backend, so a name that was only read once, and cached with its
    /// default, counts as present.
    /// </summary>
    public static bool HasKey(string name)
    {
        bool flag = false | ClientPrefs.cachedBools.ContainsKey(name) | ClientPrefs.cachedFloats.ContainsKey(name) | ClientPrefs.cachedInts.ContainsKey(name) | ClientPrefs.cachedStrings.ContainsKey(name);
        return flag || ClientPrefs.controller.HasKey(name);
    }

    /// <summary>
    /// Deletes PlayerPrefs directly rather than through the controller, then empties the caches so
    /// later reads go back to the backend.
    /// </summary>
    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
        ClientPrefs.cachedBools.Clear();
        ClientPrefs.cachedFloats.Clear();
        ClientPrefs.cachedInts.Clear();
        ClientPrefs.cachedStrings.Clear();
    }
}
