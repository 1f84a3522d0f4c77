/*
 * Sends log messages to the hosting page's console through Application.ExternalCall. This happens
 * in a web player build outside the editor, or whenever the Editor.ShowExternalLogs pref is on.
 * Also formats a GameObject's chain of ancestors for logging.
 */
using UnityEngine;


public static class LoggingUtilities
{
	public static void ExternalLog(string message)
	{
		// Messages are cut to 200 characters, and single quotes are turned into double quotes,
		// before being passed to the page.
		string sanatizedMessage = message.Substring(0,message.Length > 200 ? 200 : message.Length);
		sanatizedMessage = sanatizedMessage.Replace("'", "\"");
		
		if (Application.isWebPlayer && !Application.isEditor || ClientPrefs.GetBool("Editor.ShowExternalLogs", false))
		{
			Application.ExternalCall("console.log", sanatizedMessage); 
		}
	}
	
	public static void ExternalLogError(string message, string stackTrace = null)
	{
		if (Application.isWebPlayer && !Application.isEditor || ClientPrefs.GetBool("Editor.ShowExternalLogs", false))
		{
			Application.ExternalCall("console.error", message); 
			if(!string.IsNullOrEmpty(stackTrace))
			{
				Application.ExternalCall("console.error", stackTrace); 
			}
		}
	}
	
	public static string GetPathToRoot(GameObject gameObject)
	{
		if(gameObject == null)
		{
			return "GameObject is null.";
		}
		
		string path = string.Empty;
		string prefix = "->";
		var transform = gameObject.transform;
		while(transform != null)
		{
			// Each ancestor goes on its own line, indented two more spaces than the line before
			// it.
			path = path + prefix + transform.gameObject + "\n";
			prefix = "  " + prefix;
			transform = transform.parent;
		}
		return path;
	}
}
