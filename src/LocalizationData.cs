using System.Collections.Generic;
using Twitch;

/// <summary>
/// The active locale's strings, by LocStrings value. A string not loaded reads as its key's name.
/// </summary>
public class LocalizationData
{
	public Dictionary<int, string> Strings = new Dictionary<int, string>();

	public string GetString(LocStrings locString)
	{
		string value;
		if (Strings.TryGetValue((int)locString, out value))
		{
			return value;
		}
		return locString.ToString();
	}

	public string FormatString(LocStrings locString, params object[] args)
	{
		return string.Format(GetString(locString), args);
	}
}
