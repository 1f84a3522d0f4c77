using System;

public partial class TwitchClient
{
	public static class ApplicationState
	{
		/// <summary>
		/// This reads through reflection on every access and reports the version of the assembly
		/// that contains TwitchClient.
		/// </summary>
		public static Version Version
		{
			get { return typeof(TwitchClient).Assembly.GetName().Version; }
		}
	}
}
