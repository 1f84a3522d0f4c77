/*
 * Sets up game options, then picks a default log level if none is set: INFO in the editor and
 * WARNING elsewhere.
 */
using IxroNix.UtilityTG;
using UnityEngine;
using strange.extensions.command.impl;

public class InitializeGameOptionsCommand : Command
{
	public override void Execute()
	{
		GameOptionsManager.Init();
		if (LogObject.LogLevel == LogObject.Level.NONE)
		{
			LogObject.LogLevel = ((!Application.isEditor) ? LogObject.Level.WARNING : LogObject.Level.INFO);
		}
		Debug.LogFormat("TGLogLevel={0}", new object[]
		{
			LogObject.LogLevel
		});
	}
}
