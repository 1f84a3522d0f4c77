// Stand-in for IxroNix UtilityTG.LogObject: a named logger filtered by a global log level.
using UnityEngine;

namespace IxroNix.UtilityTG
{
	public class LogObject
	{
		public enum Level { NONE, ERROR, WARNING, INFO, Debug }

		public static Level LogLevel = Level.NONE;
		readonly Color color;
		readonly string name;
		readonly Level level;

		public LogObject(Color color, string name, Level level) { this.color = color; this.name = name; this.level = level; }

		bool Allows(Level l) { return LogLevel >= l && level >= l; }

		public void Log(string format, params object[] args)
		{
			if (Allows(Level.INFO)) UnityEngine.Debug.Log("[" + name + "] " + (args.Length > 0 ? string.Format(format, args) : format));
		}

		public void LogError(string format, params object[] args)
		{
			if (Allows(Level.ERROR)) UnityEngine.Debug.LogError("[" + name + "] " + (args.Length > 0 ? string.Format(format, args) : format));
		}
	}
}

namespace IxroNix.Data
{
	// Holds nothing: the namespace exists because the game imports it.
	public static class DataNamespace { }
}

namespace IxroNix.Networking
{
	// Holds nothing: the namespace exists because the game imports it.
	public static class NetworkingNamespace { }
}
