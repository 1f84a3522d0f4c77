using System.IO;
using UnityEngine;
using strange.extensions.command.impl;

public class LaunchPartnerToolsCommand : Command
{
	public override void Execute()
	{
		// Only runs in a standalone build; the editor and web player skip it.
		if (!Application.isEditor && !Application.isWebPlayer)
		{
			string directoryName = Path.GetDirectoryName(Application.dataPath);
			string text = Path.Combine(directoryName, "KUSClientr.exe");
			// Nothing is launched and nothing is logged when the executable is absent next to the
			// data folder.
			if (File.Exists(text))
			{
				Application.OpenURL("KUSClientr.exe");
				Debug.Log("Launching partner tool: KUSClientr");
			}
		}
	}
}
