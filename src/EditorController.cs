using UnityEngine;

/// <summary>
/// EditorController handles reads from and writes to a PlayerPrefs file
/// by using UnityEngine.PlayerPrefs.
/// </summary>
class EditorController
{
    public EditorController()
    {
    }

    virtual public void SetBool(string name, bool setValue)
    {
        int intValue = setValue ? 1 : 0;
        PlayerPrefs.SetInt(name, intValue);
    }

    virtual public void SetInt(string name, int setValue)
    {
        PlayerPrefs.SetInt(name, setValue);
    }

    virtual public void SetFloat(string name, float setValue)
    {
        PlayerPrefs.SetFloat(name, setValue);
    }

    virtual public void SetString(string name, string setValue)
    {
        PlayerPrefs.SetString(name, setValue);
    }

    virtual public bool GetBool(string name, bool defaultValue)
    {
        int defaultVal = defaultValue ? 1 : 0;
        int val = PlayerPrefs.GetInt(name, defaultVal);
        // Only exactly 1 is true, unlike the cookie version, where any nonzero value is.
        return val == 1;
    }

    virtual public int GetInt(string name, int defaultValue)
    {
        return PlayerPrefs.GetInt(name, defaultValue);
    }

    virtual public float GetFloat(string name, float defaultValue)
    {
        return PlayerPrefs.GetFloat(name, defaultValue);
    }

    virtual public string GetString(string name, string defaultValue)
    {
        return PlayerPrefs.GetString(name, defaultValue);
    }

    // lets callers decide that the default will be used if the stored string is null or empty.
    public string GetString(string name, string defaultValue, bool useDefaultOnNullOrEmpty)
    {
        // get the string
        string val = GetString(name, defaultValue);
        
        // use the default setting if necessary!
        if(string.IsNullOrEmpty(val) || val.Length == 0)
        {
            val = defaultValue;
        }

        return val;
    }

    virtual public bool HasKey(string name)
    {
        return PlayerPrefs.HasKey(name);
    }
}
